// Stand-in for the sign-in module: keeps the tokens and renews the access token.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Auth.Core.Constants;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;

namespace Auth.Core.Services
{
    /// <summary>
    /// Tokens live in secure storage under "token" and "refresh_token"; the access token's expiry
    /// in Settings.AccessTokenExpirationDate.
    /// </summary>
    public class TokenService : ITokenService
    {
        private const string TokenKey = "token";
        private const string RefreshTokenKey = "refresh_token";

        private readonly ISecureStorageService _secureStorageService;

        public TokenService(ISecureStorageService secureStorageService)
        {
            _secureStorageService = secureStorageService;
        }

        public async Task<string> GetToken()
        {
            var token = await _secureStorageService.Get(TokenKey);
            return string.IsNullOrEmpty(token) ? null : token;
        }

        public bool IsTokenExpired()
        {
            return GetToken().GetAwaiter().GetResult() == null || Settings.AccessTokenExpirationDate <= DateTime.UtcNow;
        }

        public async Task<bool> RefreshToken()
        {
            var refreshToken = await _secureStorageService.Get(RefreshTokenKey);
            if (string.IsNullOrEmpty(refreshToken))
            {
                return false;
            }

            var result = await AzureAuthService.RequestToken(new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", refreshToken },
                { "redirect_uri", AuthenticationParameters.RedirectUri }
            });
            if (result == null)
            {
                return false;
            }

            await SaveToken(result.AccessToken, result.ExpiresIn);
            await SaveRefreshToken(result.RefreshToken);
            return true;
        }

        public async Task SaveToken(string accessToken, int expiresIn)
        {
            await _secureStorageService.Add(TokenKey, accessToken);
            Settings.AccessTokenExpirationDate = DateTime.UtcNow.AddSeconds(expiresIn);
        }

        public Task SaveRefreshToken(string refreshToken)
        {
            return _secureStorageService.Add(RefreshTokenKey, refreshToken);
        }
    }
}
