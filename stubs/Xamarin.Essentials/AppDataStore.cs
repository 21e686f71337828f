// Stand-in for Xamarin.Essentials: the one JSON file behind Preferences and SecureStorage.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps Preferences and SecureStorage values, by section, in one JSON file in the user's local
    /// app-data folder (or the folder named by LANTATIX_DATA_DIR), so values survive a restart.
    /// The file is read on each access and written on each change.
    /// </summary>
    internal static class AppDataStore
    {
        private static readonly object _lock = new object();

        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("LANTATIX_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LantaTix");
                }
                return Path.Combine(folder, "essentials.json");
            }
        }

        public static string Get(string section, string key)
        {
            lock (_lock)
            {
                return Load(FilePath).TryGetValue(section, out var values) && values.TryGetValue(key, out var value) ? value : null;
            }
        }

        /// <summary>
        /// Stores the value, or removes the key when the value is null; tells whether the key was there.
        /// </summary>
        public static bool Set(string section, string key, string value)
        {
            lock (_lock)
            {
                var path = FilePath;
                var data = Load(path);
                if (!data.TryGetValue(section, out var values))
                {
                    data[section] = values = new Dictionary<string, string>();
                }
                var existed = values.Remove(key);
                if (value != null)
                {
                    values[key] = value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
                return existed;
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Load(string path)
        {
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                : new Dictionary<string, Dictionary<string, string>>();
        }
    }
}
