using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LantaTix.Base.Services
{
    /// <summary>
    /// Sends the requests of the API services: query string, bearer token, JSON body, and the
    /// answer turned into an HttpResponse. A network failure gives an unsuccessful response.
    /// </summary>
    public class HttpClientService
    {
        #region Fields

        /// <summary>
        /// When set (for example http://127.0.0.1:5080), every request goes to this server instead of
        /// the host in its URL, with path and query kept.
        /// </summary>
        public const string ServerVariable = "LANTATIX_SERVER";

        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Nulls in answers are skipped, so a null date or number keeps its default.
        /// </summary>
        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private readonly ITokenService _tokenService;

        #endregion

        public HttpClientService(ITokenService tokenService)
        {
            _tokenService = tokenService;
        }

        #region Public methods

        /// <summary>
        /// Replaces the scheme and host (and port) of an absolute URL with LANTATIX_SERVER when it
        /// is set; otherwise gives the URL back unchanged.
        /// </summary>
        public static string MapUrl(string url)
        {
            var server = Environment.GetEnvironmentVariable(ServerVariable);
            var schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            if (string.IsNullOrEmpty(server) || schemeEnd < 0)
            {
                return url;
            }

            var pathStart = url.IndexOf('/', schemeEnd + 3);

            return server.TrimEnd('/') + (pathStart < 0 ? string.Empty : url.Substring(pathStart));
        }

        /// <summary>
        /// Data is read from the body of a successful answer (as is when T is string); a failed
        /// answer carries the server's message, or its body, in ErrorMessage.
        /// </summary>
        public async Task<HttpResponse<T>> SendAsync<T>(HttpMethodEnum method, string url, Dictionary<string, string> parameters,
            object payload, CancellationToken token, bool needAccessToken, Type httpContent, string contentType)
        {
            var response = new HttpResponse<T>();

            try
            {
                using var request = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), MapUrl(AddParameters(url, parameters)));

                if (needAccessToken)
                {
                    var accessToken = await _tokenService.GetToken();
                    if (!string.IsNullOrEmpty(accessToken))
                    {
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                    }
                }

                if (payload != null)
                {
                    request.Content = httpContent == typeof(FormUrlEncodedContent)
                        ? new FormUrlEncodedContent((IEnumerable<KeyValuePair<string, string>>)payload)
                        : new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, contentType);
                }

                using var answer = await Client.SendAsync(request, token);
                var body = await answer.Content.ReadAsStringAsync();

                response.StatusCode = (int)answer.StatusCode;
                response.ResponseCode = ToResponseCode(answer.StatusCode);
                response.IsSuccessful = answer.IsSuccessStatusCode;

                if (!response.IsSuccessful)
                {
                    response.ErrorMessage = ToErrorMessage(body);
                }
                else if (typeof(T) == typeof(string))
                {
                    response.Data = (T)(object)body;
                }
                else if (!string.IsNullOrWhiteSpace(body))
                {
                    response.Data = JsonConvert.DeserializeObject<T>(body, ReadSettings);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                // The server could not be reached or did not answer in time.
                response.IsSuccessful = false;
                response.ResponseCode = ResponseCode.NoInternetConnection;
            }

            return response;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Keys and values are percent-encoded ("$top" becomes "%24top"); a null value is sent empty.
        /// </summary>
        private static string AddParameters(string url, Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return url;
            }

            var query = string.Join("&", parameters.Select(parameter =>
                Uri.EscapeDataString(parameter.Key) + "=" + Uri.EscapeDataString(parameter.Value ?? string.Empty)));

            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        private static ResponseCode ToResponseCode(HttpStatusCode statusCode)
        {
            return statusCode switch
            {
                HttpStatusCode.NoContent => ResponseCode.NoContent,
                HttpStatusCode.BadRequest => ResponseCode.BadRequest,
                HttpStatusCode.Unauthorized => ResponseCode.Unauthorized,
                HttpStatusCode.Forbidden => ResponseCode.Forbidden,
                HttpStatusCode.NotFound => ResponseCode.NotFound,
                _ when (int)statusCode >= 200 && (int)statusCode < 300 => ResponseCode.Success,
                _ when (int)statusCode >= 500 => ResponseCode.Failed,
                _ => ResponseCode.UnknownError
            };
        }

        /// <summary>
        /// The "message" of a JSON error body, else the body itself; null when the body is empty.
        /// </summary>
        private static string ToErrorMessage(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            try
            {
                return (JToken.Parse(body) as JObject)?["message"]?.ToString() ?? body;
            }
            catch (JsonException)
            {
                return body;
            }
        }

        #endregion
    }
}
