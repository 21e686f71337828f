using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels
{
    /// <summary>
    /// Tokens from the sign-in server's token endpoint; ExpiresIn is in seconds.
    /// </summary>
    public class AuthTokenApiModel
    {
        #region Properties

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        #endregion
    }
}
