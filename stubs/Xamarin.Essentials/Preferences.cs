// Stand-in for Xamarin.Essentials Preferences: values kept in the app-data JSON file.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Named values that survive a restart; a missing key gives the default passed in.
    /// </summary>
    public static class Preferences
    {
        private const string Section = "Preferences";

        public static string Get(string key, string defaultValue) => AppDataStore.Get(Section, key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue)
        {
            var value = AppDataStore.Get(Section, key);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public static DateTime Get(string key, DateTime defaultValue)
        {
            var value = AppDataStore.Get(Section, key);
            return value == null ? defaultValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value) => AppDataStore.Set(Section, key, value);

        public static void Set(string key, bool value) => AppDataStore.Set(Section, key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, DateTime value) => AppDataStore.Set(Section, key, value.ToString("o", CultureInfo.InvariantCulture));
    }
}
