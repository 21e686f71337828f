/*
 * Puts a pre-check in front of both MakeRequest overloads. The request reaches the base HTTP
 * service only if the device reports internet access and, when a token is needed, the token
 * refresh has not thrown an authentication error. If the pre-check fails, the caller gets an
 * unsuccessful response carrying NoInternetConnectionError or Unauthorized, and nothing goes over
 * the network. Both overloads run the same steps in order: PreCheck, then the base request, then
 * PostCheck.
 */
using System;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using LantaTix.Base;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Services;
using LantaTix.Core.Helpers;
using Xamarin.Essentials;

namespace LantaTix.Core.Services.Common
{
    public class ApiServiceBase : HttpBaseService
    {
        private readonly ITokenService _tokenService;
        private IConnectivityService _connectivityService;
        private IConnectivityService ConnectivityService => _connectivityService ??= AppBase.ContainerInstance.TryToResolve<IConnectivityService>();

        /// <summary>
        /// The same token service is passed to the HttpClientService used by the base class and is
        /// also kept here for the expiry check.
        /// </summary>
        protected ApiServiceBase(ITokenService tokenService) : base(new HttpClientService(tokenService))
        {
            _tokenService = tokenService;
        }

        /// <summary>
        /// Refreshes only when the token service reports the token as expired. It returns false
        /// only when that refresh fails, so a token that has not expired yields true without any
        /// call.
        /// </summary>
        public virtual async Task<bool> RefreshToken()
        {
            if (_tokenService.IsTokenExpired())
            {
                var result = await _tokenService.RefreshToken();
                if (!result)
                {
                    return false;
                }
            }

            return true;
        }

        protected override async Task<HttpResponse> MakeRequest(HttpMethodEnum method, string url,
            Dictionary<string, string> parameters, object payload, CancellationToken token, bool needAccessToken, Type httpContent, string contentType = ConstantHelper.ApplicationJson)
        {
            var preCheckResult = await PreCheck(needAccessToken);

            // Any result other than Success stops here: no request is sent, and the caller sees
            // IsSuccessful false with that code.
            if (preCheckResult != ResponseCode.Success)
            {
                return new HttpResponse()
                {
                    IsSuccessful = false,
                    ResponseCode = preCheckResult
                };
            }

            var httpResponse =
                await base.MakeRequest(method, url, parameters, payload, token, needAccessToken, httpContent, contentType);

            PostCheck();

            return httpResponse;
        }

        protected override async Task<HttpResponse<T>> MakeRequest<T>(HttpMethodEnum method, string url,
                    Dictionary<string, string> parameters, object payload, CancellationToken token, bool needAccessToken, Type httpContent, string contentType = ConstantHelper.ApplicationJson)
        {
            var preCheckResult = await PreCheck(needAccessToken);

            if (preCheckResult != ResponseCode.Success)
            {
                return new HttpResponse<T>()
                {
                    IsSuccessful = false,
                    ResponseCode = preCheckResult
                };
            }

            var httpResponse =
                await base.MakeRequest<T>(method, url, parameters, payload, token, needAccessToken, httpContent, contentType);

            PostCheck();

            return httpResponse;
        }

        /// <summary>
        /// Turns the two exceptions raised while checking into response codes. Connectivity is
        /// checked first, so a device with no network reports NoInternetConnectionError even when
        /// the token would also fail.
        /// </summary>
        private async Task<ResponseCode> PreCheck(bool needAccessToken)
        {
            try
            {
                CheckConnection();

                if (needAccessToken)
                {
                    // The bool this returns is not inspected. Only an AuthenticationException
                    // thrown during the refresh becomes Unauthorized.
                    await RefreshToken();
                }
            }
            catch (NoInternetConnectionException)
            {
                return ResponseCode.NoInternetConnectionError;
            }
            catch (AuthenticationException)
            {
                return ResponseCode.Unauthorized;
            }

            return ResponseCode.Success;
        }

        private void PostCheck()
        {

        }

        private void CheckConnection()
        {
            // Any NetworkAccess value other than Internet counts as offline here, including
            // local-only or constrained access.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                throw new NoInternetConnectionException();
            }
        }
    }
}
