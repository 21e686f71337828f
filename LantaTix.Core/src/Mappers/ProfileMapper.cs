/*
 * Builds a profile UI model from the API fields plus a base64 avatar string supplied by the
 * caller; a null API model yields null whatever avatar is passed.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.Mappers
{
	public static class ProfileMapper
	{
		public static ProfileModel ToProfileModel(this ProfileApiModel apiModel, string base64AvatarValue)
		{
			if (apiModel == null)
			{
				return null;
			}

			return new ProfileModel
			{
				Id = apiModel.Id,
				DisplayName = apiModel.DisplayName,
				EmailAddress = apiModel.EmailAddress,
				AvatarBase64Value = base64AvatarValue
			};
		}
	}
}
