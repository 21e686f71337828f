/*
 * Reads team information from Azure DevOps: graph users from the vssps host and a team's work
 * settings from dev.azure.com, both through the base class's GetAsync.
 */
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LantaTix.Core.Services
{
    internal class TeamsApiService : ApiServiceBase, ITeamsApiService
    {
        public TeamsApiService(ITokenService tokenService) : base(tokenService)
        {
        }

        public async Task<IResponseData<ItemsContainerApiModel<TeamMemberApiModel>>> GetTeamMembers(string organizationName, string projectScopeDescriptor = "")
        {
            // The scope descriptor key is added even when it is left at its empty default.
            var queryStringParams = new Dictionary<string, string>
            {
                {"scopeDescriptor", projectScopeDescriptor},
                { "api-version", "5.1-preview.1" }
            };

            var response = await GetAsync<ItemsContainerApiModel<TeamMemberApiModel>>($"https://vssps.dev.azure.com/{organizationName}/_apis/graph/users", queryStringParams);
            return response.ToResponseData();
        }

        public async Task<TeamSettingsApiModel> GetTeamSettings(string organizationName, string project, string team)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "api-version", "5.1" }
            };

            var response = await GetAsync<TeamSettingsApiModel>($"https://dev.azure.com/{organizationName}/{project}/{team}/_apis/work/teamsettings", queryStringParams);

            // Unlike the other methods, this one unwraps the response, so on failure callers get a
            // new, empty TeamSettingsApiModel and cannot tell a failed request from settings that
            // have no values.
            if (!response.IsSuccessful)
            {
                return new TeamSettingsApiModel();
            }

            return response.Data;
        }
    }
}
