/*
 * Fetches user profiles and avatars from the Azure DevOps profile endpoints on the vssps host.
 * GetProfileDetails and GetProfileAvatar take an explicit profile id. The Current variants pass
 * the literal id me, which the service resolves to the signed-in user. Each method builds a query
 * with api-version 5.1 and returns GetAsync's result wrapped by ToResponseData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Core.Mappers;

namespace LantaTix.Core.Services
{
    public class ProfileApiService : ApiServiceBase, IProfileApiService
    {
        public ProfileApiService(ITokenService tokenService) : base(tokenService) { }

        public async Task<IResponseData<ProfileApiModel>> GetProfileDetails(string profileId)
        {
            var apiUrl = $@"https://app.vssps.visualstudio.com/_apis/profile/profiles/{profileId}";
            var urlParams = new Dictionary<string, string> { 
                { "api-version", "5.1" },
                { "details", "true" }
            };
            var response = await GetAsync<ProfileApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        public async Task<IResponseData<ProfileApiModel>> GetCurrentProfileDetails() => await GetProfileDetails("me").ConfigureAwait(false);

        public async Task<IResponseData<ProfileAvatarApiModel>> GetProfileAvatar(string profileId, ImageSize imageSize)
        {
            var apiUrl = $@"https://app.vssps.visualstudio.com/_apis/profile/profiles/{profileId}/Avatar";
            var urlParams = new Dictionary<string, string> {
                { "api-version", "5.1" }, 
                { "size", EnumsMapper.ImageSizeToKey(imageSize) } 
            };

            var response = await GetAsync<ProfileAvatarApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        public async Task<IResponseData<ProfileAvatarApiModel>> GetCurrentProfileAvatar(ImageSize imageSize) => await GetProfileAvatar("me", imageSize).ConfigureAwait(false);
    }
}
