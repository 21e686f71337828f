/*
 * Declares iteration reads. The team's iterations and one iteration's work item relations come
 * back asynchronously inside IResponseData. Assignees and work item types are returned
 * synchronously from relations passed in, for example the result of GetIterationWorkItems.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Iterations and the work items of a sprint, grouped by parent.
    /// </summary>
    public interface IIterationsDataManager
    {
        Task<IResponseData<IEnumerable<IterationUiModel>>> GetIterations(string organizationName, string projectName, string teamId);

        Task<IResponseData<IEnumerable<WorkItemRelationUiModel>>> GetIterationWorkItems(string organizationName, string projectName, string teamId, string iterationId, WorkItemRevisionsFilterOptions parameters = null);

        IEnumerable<TeamMemberModel> GetAvailableAssignees(IEnumerable<WorkItemRelationUiModel> workItemRelations);

        IEnumerable<WorkItemType> GetAvailableWorkItemTypes(IEnumerable<WorkItemRelationUiModel> workItemRelations);
    }
}
