/*
 * Declares profile requests in pairs, so each read exists once for an explicit profileId and once
 * for the current member. Avatar reads take an ImageSize to choose the image size, and every
 * result comes in IResponseData.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Profiles and avatars; "Current" means the signed-in member.
    /// </summary>
    public interface IProfileApiService
    {
        Task<IResponseData<ProfileApiModel>> GetProfileDetails(string profileId);

        Task<IResponseData<ProfileApiModel>> GetCurrentProfileDetails();

        Task<IResponseData<ProfileAvatarApiModel>> GetProfileAvatar(string profileId, ImageSize imageSize);

        Task<IResponseData<ProfileAvatarApiModel>> GetCurrentProfileAvatar(ImageSize imageSize);
    }
}
