/*
 * Logs in through the Azure auth service and stores the returned access and refresh tokens via the
 * token service. Logging out clears the current profile, project and organization in Settings and
 * removes the "token" and "refresh_token" entries directly from secure storage, without going
 * through the token service.
 */
using System;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Helpers;

namespace LantaTix.Core.Managers
{
    public class AuthManager : IAuthManager
    {
        private readonly IAzureAuthService _azureAuthService;
        private readonly ITokenService _tokenService;
        private readonly ISecureStorageService _secureStorageService;

        public AuthManager(IAzureAuthService azureAuthService, ITokenService tokenService, ISecureStorageService secureStorageService)
        {
            _azureAuthService = azureAuthService;
            _tokenService = tokenService;
            _secureStorageService = secureStorageService;
        }

        public async Task<bool> Login(string path)
        {
            var result = await _azureAuthService.Authenticate(path);

            // A null authentication result means login failed; nothing is saved and false is
            // returned.
            if (result != null)
            {
                // The access token is saved with its expiry before the refresh token is saved.
                await _tokenService.SaveToken(result.AccessToken, result.ExpiresIn);
                await _tokenService.SaveRefreshToken(result.RefreshToken);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Nothing here can fail or is awaited, so this always returns true.
        /// </summary>
        public async Task<bool> LogOut()
        {
            Settings.CurrentProfile = null;
            Settings.CurrentProject = null;
            Settings.CurrentOrganization = null;
            _secureStorageService.Remove("token");
            _secureStorageService.Remove("refresh_token");
            return true;
        }
    }
}
