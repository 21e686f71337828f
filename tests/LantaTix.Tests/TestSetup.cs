using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace LantaTix.Tests
{
    /// <summary>
    /// Keeps the stored preferences of a test run in a folder of its own.
    /// </summary>
    internal static class TestSetup
    {
        [ModuleInitializer]
        internal static void Init()
        {
            var folder = Path.Combine(Path.GetTempPath(), "lantatix-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("LANTATIX_DATA_DIR", folder);
        }
    }
}
