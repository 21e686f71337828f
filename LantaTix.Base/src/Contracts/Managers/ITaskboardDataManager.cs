using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Taskboard rows of an iteration and moving a work item between columns.
    /// </summary>
    public interface ITaskboardDataManager
    {
        Task<IResponseData<IEnumerable<TaskboardItemUiModel>>> GetAllItems(string organizationName, string projectName, string teamId, string iterationId);

        Task<IResponseData> MoveWorkItem(string organizationName, string projectName, string teamId, string iterationId, WorkItemUiModel workItem, TaskboardInfoModel newColumnInfo);
    }
}
