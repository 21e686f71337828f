// Stand-in for Xamarin.Essentials AppInfo: the version of the program that was started.
using System.Globalization;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Version of the entry assembly: VersionString is major.minor.build, BuildString the revision.
    /// </summary>
    public static class AppInfo
    {
        public static string VersionString => AppVersion.ToString(3);

        public static string BuildString => AppVersion.Revision.ToString(CultureInfo.InvariantCulture);

        private static System.Version AppVersion => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName().Version;
    }
}
