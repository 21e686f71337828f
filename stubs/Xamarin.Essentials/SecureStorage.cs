// Stand-in for Xamarin.Essentials SecureStorage: values kept in the app-data JSON file (not encrypted).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Secret values (the session's tokens) that survive a restart; a missing key gives null.
    /// </summary>
    public static class SecureStorage
    {
        private const string Section = "SecureStorage";

        public static Task<string> GetAsync(string key) => Task.FromResult(AppDataStore.Get(Section, key));

        public static Task SetAsync(string key, string value)
        {
            AppDataStore.Set(Section, key, value);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Tells whether the key was there.
        /// </summary>
        public static bool Remove(string key) => AppDataStore.Set(Section, key, null);
    }
}
