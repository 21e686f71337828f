/*
 * Maps a project to its UI model, replacing a null or whitespace-only description with the
 * NoDescription resource and storing the team image as an absolute URI string; null yields null.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Resources;

namespace LantaTix.Core.Mappers
{
	public static class ProjectsMapper
	{
		public static ProjectModel ToProjectModel(this ProjectApiModel apiModel)
		{
			if (apiModel == null)
			{
				return null;
			}

			return new ProjectModel
			{
				Id = apiModel.Id,
				Name = apiModel.Name,
				Description = string.IsNullOrWhiteSpace(apiModel.Description) ? BaseStringResources.NoDescription : apiModel.Description,
				ImageUrl = apiModel.DefaultTeamImageUrl.AbsoluteUri
			};
		}
	}
}
