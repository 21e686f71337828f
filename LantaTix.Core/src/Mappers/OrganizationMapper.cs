/*
 * Copies an organization's id and name into the UI model; a null API model yields null rather than
 * an empty model.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.Mappers
{
	public static class OrganizationMapper
	{
		public static OrganizationModel ToOrganizationModel(this OrganizationApiModel apiModel)
		{
			if (apiModel == null)
			{
				return null;
			}

			return new OrganizationModel
			{
				OrganizationId = apiModel.OrganizationId,
				OrganizationName = apiModel.OrganizationName
			};
		}
	}
}
