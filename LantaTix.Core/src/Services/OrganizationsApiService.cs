/*
 * Lists the Azure DevOps organizations for a member by calling the accounts endpoint on the vssps
 * host. memberId is sent as a query parameter next to api-version 5.1, the call is not scoped to
 * any single organization, and the result is wrapped with ToResponseData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;

using LantaTix.Core.Services.Common;

using LantaTix.Base.Models.ApiModels.Responses;

using LantaTix.Core.Extensions;

namespace LantaTix.Core.Services
{
    public class OrganizationsApiService : ApiServiceBase, IOrganizationsApiService
    {
        public OrganizationsApiService(ITokenService tokenService) : base(tokenService) { }

        public async Task<IResponseData<ItemsContainerApiModel<OrganizationApiModel>>> GetOrganizations(string memberId)
        {
            var urlParams = new Dictionary<string, string> {
                { "memberId", memberId },
                { "api-version", "5.1" }
            };
            var response = await GetAsync<ItemsContainerApiModel<OrganizationApiModel>>(@"https://app.vssps.visualstudio.com//_apis/accounts", urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }
    }
}
