/*
 * Declares board reads for a team, returned as plain lists rather than inside IResponseData: the
 * boards, a board's columns as chosen by a BoardFilterOptionsModel, and the backlog levels as
 * BacklogCategory values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Boards, their columns with work items, and backlog levels.
    /// </summary>
    public interface IBoardsDataManager
    {
        Task<List<BoardModel>> GetBoards(string organization, string project, string team);

        Task<List<BoardColumnModel>> GetBoardContent(string organization, string project, string team, BoardFilterOptionsModel filterModel);

        Task<List<BacklogCategory>> GetBacklogLevels(string organizationName, string projectName, string defaultTeamId);
    }
}
