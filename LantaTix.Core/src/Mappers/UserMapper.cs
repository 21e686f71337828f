/*
 * Extension methods that convert user data between the API shapes (UserApiModel,
 * TeamMemberApiModel) and the UI shapes (UserModel, TeamMemberModel), in both directions. Each
 * method returns null when its source is null. The team-member models keep in Email what the user
 * models keep in UniqueName, so the conversions move that value between the two properties. The
 * methods share no state and can be called in any order.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.Mappers
{
    public static class UserMapper
    {
        /// <summary>
        /// Copies the five shared properties one for one, so a UserModel made here and passed back
        /// through ToUserApiModel gives the same values.
        /// </summary>
        public static UserModel ToUserModel(this UserApiModel apiModel)
        {
            if (apiModel == null)
            {
                return null;
            }

            return new UserModel
            {
                Id = apiModel.Id,
                DisplayName = apiModel.DisplayName,
                Descriptor = apiModel.Descriptor,
                UniqueName = apiModel.UniqueName,
                ImageUrl = apiModel.ImageUrl
            };
        }

        /// <summary>
        /// To the team member model.
        /// </summary>
        /// <returns>The team member model.</returns>
        /// <param name="apiModel">The user api model.</param>
        public static TeamMemberModel ToTeamMemberModel(this UserApiModel apiModel)
        {
            if (apiModel == null)
            {
                return null;
            }

            // UniqueName is stored as Email here; ToUserModel and ToUserApiModel for
            // TeamMemberModel put it back into UniqueName, so a round trip keeps it.
            return new TeamMemberModel
            {
                Id = apiModel.Id,
                DisplayName = apiModel.DisplayName,
                Descriptor = apiModel.Descriptor,
                Email = apiModel.UniqueName,
                ImageUrl = apiModel.ImageUrl
            };
        }

        public static UserApiModel ToUserApiModel(this UserModel uiModel)
        {
            if (uiModel == null)
            {
                return null;
            }

            return new UserApiModel
            {
                Id = uiModel.Id,
                DisplayName = uiModel.DisplayName,
                Descriptor = uiModel.Descriptor,
                UniqueName = uiModel.UniqueName,
                ImageUrl = uiModel.ImageUrl
            };
        }

        public static TeamMemberModel ToTeamMemberModel(this TeamMemberApiModel apiModel, string organizationName)
        {
            if (apiModel == null)
            {
                return null;
            }

            // Id comes from OriginId, and the avatar address is built on the Azure DevOps host
            // from organizationName and the member's Descriptor; a null organizationName still
            // yields a string, with that path segment left empty.
            return new TeamMemberModel
            {
                Id = apiModel.OriginId,
                DisplayName = apiModel.DisplayName,
                Email = apiModel.MailAddress,
                ImageUrl = $"https://dev.azure.com/{organizationName}/_apis/GraphProfile/MemberAvatars/{apiModel.Descriptor}?size=2",
                Descriptor = apiModel.Descriptor
            };
        }

        public static UserModel ToUserModel(this TeamMemberModel model)
        {
            if (model == null)
            {
                return null;
            }

            return new UserModel
            {
                Id = model.Id,
                Descriptor = model.Descriptor,
                DisplayName = model.DisplayName,
                ImageUrl = model.ImageUrl,
                UniqueName = model.Email
            };
        }

        public static UserApiModel ToUserApiModel(this TeamMemberModel uiModel)
        {
            if (uiModel == null)
            {
                return null;
            }

            // A member without an Id yields an empty UserApiModel rather than null, so the caller
            // gets an object with every property unset, while null input above still gives null.
            if (string.IsNullOrEmpty(uiModel.Id))
            {
                return new UserApiModel();
            }

            return new UserApiModel
            {
                Id = uiModel.Id,
                DisplayName = uiModel.DisplayName,
                Descriptor = uiModel.Descriptor,
                UniqueName = uiModel.Email,
                ImageUrl = uiModel.ImageUrl
            };
        }
    }
}
