/*
 * Declares two requests, each wrapped in IResponseData: a team's iterations as an
 * ItemsContainerApiModel, and the work items of the iteration chosen by iterationId as a
 * WorkItemRelationsContainerApiModel.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Iterations;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Iterations of a team and the work items of one iteration.
    /// </summary>
    public interface IIterationsApiService
    {
        Task<IResponseData<ItemsContainerApiModel<IterationApiModel>>> GetIterations(string organizationName, string projectName, string teamId);

        Task<IResponseData<WorkItemRelationsContainerApiModel>> GetIterationWorkItems(string organizationName, string projectName, string teamId, string iterationId);
    }
}
