/*
 * Puts a guard layer over Xamarin.Essentials SecureStorage that rejects null or empty keys with
 * ArgumentNullException before the platform store is reached.
 */
using LantaTix.Base.Contracts.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LantaTix.Core.Services
{
    internal class SecureStorageService : ISecureStorageService
    {
        public async Task<string> Get(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            // A key that is not stored comes back from GetAsync as null, whereas any exception
            // from the store is turned into string.Empty.
            try
            {
                return await SecureStorage.GetAsync(key);
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        public async Task Add(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            // Empty values are refused just like null ones, so an empty string can never be stored
            // through this method.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }

            try
            {
                await SecureStorage.SetAsync(key, value);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs synchronously and returns whatever SecureStorage.Remove reports.
        /// </summary>
        public bool Remove(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            return SecureStorage.Remove(key);
        }
    }
}
