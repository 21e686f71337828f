/*
 * Reads a team's iterations, and the work items assigned to one iteration, from the Azure DevOps
 * teamsettings endpoints. Both methods build a team-scoped URL, pass a fixed api-version to the
 * inherited GetAsync and wrap the result with ToResponseData. The iterationId in the second call
 * names the iteration whose work items are fetched.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Iterations;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;

namespace LantaTix.Core.Services
{
    public class IterationsApiService : ApiServiceBase, IIterationsApiService
    {
        public IterationsApiService(ITokenService tokenService) : base(tokenService) { }

        public async Task<IResponseData<ItemsContainerApiModel<IterationApiModel>>> GetIterations(string organizationName, string projectName, string teamId)
        {
            var apiUrl = $@"https://dev.azure.com/{organizationName}/{projectName}/{teamId}/_apis/work/teamsettings/iterations";
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "6.0" }
            };

            var response = await GetAsync<ItemsContainerApiModel<IterationApiModel>>(apiUrl, urlParams).ConfigureAwait(false);
            // Because of the null-conditional, this method returns null instead of calling
            // ToResponseData when GetAsync returns null.
            return response?.ToResponseData();
        }

        public async Task<IResponseData<WorkItemRelationsContainerApiModel>> GetIterationWorkItems(string organizationName, string projectName, string teamId, string iterationId)
        {
            var apiUrl = $@"https://dev.azure.com/{organizationName}/{projectName}/{teamId}/_apis/work/teamsettings/iterations/{iterationId}/workItems";
            // The work items call pins a preview api-version, unlike the stable 6.0 used for the
            // iteration list.
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "6.0-preview.1" }
            };

            var response = await GetAsync<WorkItemRelationsContainerApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }
        }
}
