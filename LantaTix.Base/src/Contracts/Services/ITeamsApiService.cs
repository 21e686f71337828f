/*
 * Declares team requests for an organization. Team members come wrapped in IResponseData and take
 * an optional project scope descriptor, while one team's settings come back as a bare
 * TeamSettingsApiModel.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Members and settings of a team.
    /// </summary>
    public interface ITeamsApiService
    {
        Task<IResponseData<ItemsContainerApiModel<TeamMemberApiModel>>> GetTeamMembers(string organizationName, string projectScopeDescriptor = "");

        Task<TeamSettingsApiModel> GetTeamSettings(string organizationName, string project, string team);
    }
}
