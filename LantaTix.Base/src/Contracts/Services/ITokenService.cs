using System.Threading.Tasks;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Keeps the access token (key "token") and refresh token (key "refresh_token") in
    /// ISecureStorageService and the expiry in Settings.AccessTokenExpirationDate.
    /// </summary>
    public interface ITokenService
    {
        /// <summary>
        /// The stored access token, or null when there is none.
        /// </summary>
        Task<string> GetToken();

        bool IsTokenExpired();

        /// <summary>
        /// Renews the access token with the refresh token; false when that fails.
        /// </summary>
        Task<bool> RefreshToken();

        /// <summary>
        /// Stores the access token, valid for expiresIn seconds.
        /// </summary>
        Task SaveToken(string accessToken, int expiresIn);

        Task SaveRefreshToken(string refreshToken);
    }
}
