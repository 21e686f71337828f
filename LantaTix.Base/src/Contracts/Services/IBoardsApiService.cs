/*
 * Declares the board requests for a team, each wrapped in IResponseData. Most list results come
 * inside an ItemsContainerApiModel, and backlog levels come as their own list model.
 */
using System.Threading.Tasks;
using LantaTix.Base.Helpers.Costants;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Boards, board columns and backlog levels of a team.
    /// </summary>
    public interface IBoardsApiService
    {
        Task<IResponseData<ItemsContainerApiModel<BoardApiModel>>> GetBoards(string organization, string project, string team);

        Task<IResponseData<BoardApiModel>> GetBoard(string organization, string project, string team, string id);

        Task<IResponseData<ItemsContainerApiModel<BoardColumnApiModel>>> GetBoardColumns(string organization, string project, string team, string board);

        /// <summary>
        /// This overload takes only organization and project, with no team or board.
        /// </summary>
        Task<IResponseData<ItemsContainerApiModel<BoardColumnApiModel>>> GetBoardColumns(string organization, string project);

        Task<IResponseData<BacklogLevelConfigurationsListApiModel>> GetBacklogListLevels(string organization, string project, string team);

        /// <summary>
        /// When backlog is omitted, the Requirement backlog category key is used.
        /// </summary>
        Task<IResponseData<BacklogWorkItemsApiModel>> GetBoardWorkItems(string organization, string project, string team, string backlog = WorkItemBacklogCategoryKeys.Requirement);
    }
}
