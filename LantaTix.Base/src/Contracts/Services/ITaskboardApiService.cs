/*
 * Declares taskboard requests for a team, each wrapped in IResponseData: its columns, where an
 * iteration's work items are placed, and moving one item.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Taskboard columns and the work items placed in them.
    /// </summary>
    public interface ITaskboardApiService
    {
        Task<IResponseData<TaskboardColumnsContainerApiModel>> GetColumns(string organizationName, string projectName, string teamId);

        Task<IResponseData<ItemsContainerApiModel<TaskboardWorkItemInfoApiModel>>> GetAlldWorkItems(string organizationName, string projectName, string teamId, string iterationId);

        /// <summary>
        /// Moves the item by column name and returns a non-generic IResponseData with no typed
        /// payload.
        /// </summary>
        Task<IResponseData> MoveWorkItem(string organizationName, string projectName, string teamId, string iterationId, int workItemId, string columnName);
    }
}
