// Stand-in for the sign-in module: exchanges the code from the sign-in redirect for tokens.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using Auth.Core.Constants;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Services;
using Newtonsoft.Json;

namespace Auth.Core.Services
{
    /// <summary>
    /// Finishes sign-in at the token endpoint; null when the path has no code or the exchange fails.
    /// </summary>
    public class AzureAuthService : IAzureAuthService
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        public Task<AuthTokenApiModel> Authenticate(string path)
        {
            var code = Uri.TryCreate(path, UriKind.Absolute, out var uri) ? HttpUtility.ParseQueryString(uri.Query)["code"] : null;
            if (string.IsNullOrEmpty(code))
            {
                return Task.FromResult<AuthTokenApiModel>(null);
            }

            return RequestToken(new Dictionary<string, string>
            {
                { "grant_type", "authorization_code" },
                { "code", code },
                { "redirect_uri", AuthenticationParameters.RedirectUri }
            });
        }

        /// <summary>
        /// Posts the form to the token endpoint (on LANTATIX_SERVER when it is set).
        /// </summary>
        internal static async Task<AuthTokenApiModel> RequestToken(Dictionary<string, string> form)
        {
            try
            {
                using (var response = await _httpClient.PostAsync(HttpClientService.MapUrl(AuthenticationParameters.TokenUrl), new FormUrlEncodedContent(form)))
                {
                    return response.IsSuccessStatusCode
                        ? JsonConvert.DeserializeObject<AuthTokenApiModel>(await response.Content.ReadAsStringAsync())
                        : null;
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }
    }
}
