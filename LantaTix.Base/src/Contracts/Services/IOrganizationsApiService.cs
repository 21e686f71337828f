/*
 * Declares one request that lists the organizations of the member with the given id, wrapped in
 * IResponseData.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Organizations of a member.
    /// </summary>
    public interface IOrganizationsApiService
    {
        Task<IResponseData<ItemsContainerApiModel<OrganizationApiModel>>> GetOrganizations(string memberId);
    }
}
