/*
 * Gives derived API services one short helper per HTTP verb. Each helper fills in the defaults of
 * a request and hands it to one of two MakeRequest overloads, which pass everything to the shared
 * HttpClientService.SendAsync. Helpers that return typed data use the generic overload. The
 * untyped PostAsync and PatchAsync use the other overload, which still calls SendAsync<string>.
 * Query parameters, payload and content type travel unchanged down this path.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Base.Services
{
    /// <summary>
    /// Request helpers of the API services. Every helper goes through MakeRequest, which a service
    /// base can override to check things before a request is sent. A token is sent unless
    /// needAccessToken is false.
    /// </summary>
    public abstract class HttpBaseService
    {
        /// <summary>
        /// Supplied once through the constructor and used by both MakeRequest overloads.
        /// </summary>
        private readonly HttpClientService _httpClientService;

        protected HttpBaseService(HttpClientService httpClientService)
        {
            _httpClientService = httpClientService;
        }

        #region Helpers

        /// <summary>
        /// No payload is passed, so SendAsync builds no body and the StringContent kind has no
        /// effect.
        /// </summary>
        protected Task<HttpResponse<T>> GetAsync<T>(string url, Dictionary<string, string> parameters = null,
            bool needAccessToken = true, CancellationToken token = default)
        {
            return MakeRequest<T>(HttpMethodEnum.Get, url, parameters, null, token, needAccessToken, typeof(StringContent));
        }

        /// <summary>
        /// The body is the file's text as is, for example an SVG icon.
        /// </summary>
        protected Task<HttpResponse<string>> GetFileAsStringAsync(string url, bool needAccessToken = true, CancellationToken token = default)
        {
            // With T as string, SendAsync puts the raw body into Data instead of parsing it as
            // JSON.
            return GetAsync<string>(url, null, needAccessToken, token);
        }

        /// <summary>
        /// parameters go to the query string, and payload is serialized to JSON and sent with
        /// contentType.
        /// </summary>
        protected Task<HttpResponse<T>> PostAsync<T>(string url, object payload, bool needAccessToken = true,
            Dictionary<string, string> parameters = null, CancellationToken token = default,
            string contentType = ConstantHelper.ApplicationJson)
        {
            return MakeRequest<T>(HttpMethodEnum.Post, url, parameters, payload, token, needAccessToken, typeof(StringContent), contentType);
        }

        protected Task<HttpResponse> PostAsync(string url, object payload, bool needAccessToken = true,
            Dictionary<string, string> parameters = null, CancellationToken token = default,
            string contentType = ConstantHelper.ApplicationJson)
        {
            return MakeRequest(HttpMethodEnum.Post, url, parameters, payload, token, needAccessToken, typeof(StringContent), contentType);
        }

        /// <summary>
        /// Sent as JSON Patch (application/json-patch+json) unless another content type is given.
        /// </summary>
        protected Task<HttpResponse<T>> PatchAsync<T>(string url, object payload, bool needAccessToken = true,
            Dictionary<string, string> parameters = null, CancellationToken token = default,
            string contentType = ConstantHelper.ApplicationJsonPatchJson)
        {
            return MakeRequest<T>(HttpMethodEnum.Patch, url, parameters, payload, token, needAccessToken, typeof(StringContent), contentType);
        }

        /// <summary>
        /// This overload names its query and content type parameters queryStringParams and
        /// mediaType. Callers using named arguments must use those names rather than parameters and
        /// contentType.
        /// </summary>
        protected Task<HttpResponse> PatchAsync(string url, object payload, bool needAccessToken = true,
            Dictionary<string, string> queryStringParams = null, CancellationToken token = default,
            string mediaType = ConstantHelper.ApplicationJsonPatchJson)
        {
            return MakeRequest(HttpMethodEnum.Patch, url, queryStringParams, payload, token, needAccessToken, typeof(StringContent), mediaType);
        }

        /// <summary>
        /// Like GetAsync, it sends no body.
        /// </summary>
        protected Task<HttpResponse<T>> DeleteAsync<T>(string url, bool needAccessToken = true,
            Dictionary<string, string> parameters = null, CancellationToken token = default)
        {
            return MakeRequest<T>(HttpMethodEnum.Delete, url, parameters, null, token, needAccessToken, typeof(StringContent));
        }

        #endregion

        #region Requests

        /// <summary>
        /// httpContent is the body's kind: FormUrlEncodedContent sends a key-value payload as a
        /// form, anything else sends the payload as JSON in contentType.
        /// </summary>
        protected virtual async Task<HttpResponse> MakeRequest(HttpMethodEnum method, string url,
            Dictionary<string, string> parameters, object payload, CancellationToken token, bool needAccessToken, Type httpContent, string contentType = ConstantHelper.ApplicationJson)
        {
            // A Task<HttpResponse<string>> is not a Task<HttpResponse>, so the result is awaited
            // and returned as the base type. Asking for string keeps a success body as raw text
            // instead of parsing it.
            return await _httpClientService.SendAsync<string>(method, url, parameters, payload, token, needAccessToken, httpContent, contentType);
        }

        /// <summary>
        /// An override meant to check every request has to cover both overloads. GetAsync,
        /// GetFileAsStringAsync, DeleteAsync and the generic PostAsync and PatchAsync come here,
        /// while the untyped PostAsync and PatchAsync go through the other overload.
        /// </summary>
        protected virtual Task<HttpResponse<T>> MakeRequest<T>(HttpMethodEnum method, string url,
            Dictionary<string, string> parameters, object payload, CancellationToken token, bool needAccessToken, Type httpContent, string contentType = ConstantHelper.ApplicationJson)
        {
            return _httpClientService.SendAsync<T>(method, url, parameters, payload, token, needAccessToken, httpContent, contentType);
        }

        #endregion
    }
}
