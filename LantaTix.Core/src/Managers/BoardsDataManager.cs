/*
 * Loads a team's boards and board contents by refreshing the token, calling the boards and
 * work-items API services, and mapping their responses into UI models. GetBoardContent starts
 * three requests together: board columns, backlog work items, and a WIQL query for closed items of
 * the chosen type. It then merges their ids, fetches item details in a second call, and groups the
 * items by column under the assignee and type filters. GetBoards and GetBacklogLevels return an
 * empty list when data is missing, while GetBoardContent returns null on a null filter or any
 * failed response.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;

namespace LantaTix.Core.Managers
{
    public class BoardsDataManager : IBoardsDataManager
    {
        private readonly IBoardsApiService _boardsApiService;
        private readonly IWorkItemsApiService _workItemsApiService;
        private readonly ITokenService _tokenService;

        public BoardsDataManager(IBoardsApiService boardsApiService, IWorkItemsApiService workItemsApiService, ITokenService tokenService)
        {
            _boardsApiService = boardsApiService;
            _workItemsApiService = workItemsApiService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// The token is refreshed before the request, and a failed response leaves the result as an
        /// empty list rather than null.
        /// </summary>
        public async Task<List<BoardModel>> GetBoards(string organization, string project, string team)
        {
            await _tokenService.RefreshToken();

            IResponseData<ItemsContainerApiModel<BoardApiModel>> response = await _boardsApiService.GetBoards(organization, project, team);
            List<BoardModel> result = new List<BoardModel>();

            if (response.Success)
                result = response.Data.Items.Select(v => BoardMapper.ToBoardModel(v)).ToList();

            return result;
        }

        public async Task<List<BoardColumnModel>> GetBoardContent(string organization, string project, string team, BoardFilterOptionsModel filterModel)
        {
            // A null filter returns null before any token refresh or API call.
            if (filterModel == null) return null;

            await _tokenService.RefreshToken();

            string backlogCategoryKey = EnumsMapper.BacklogCategoryToBacklogCategoryKey(filterModel.BacklogCategory);

            // All three tasks are started before anything is awaited, so the requests run
            // concurrently until the Task.WhenAll below waits for every one of them.
            Task<IResponseData<ItemsContainerApiModel<BoardColumnApiModel>>>
                columnsInfoTask = _boardsApiService.GetBoardColumns(organization, project, team, filterModel.BoardId);

            Task<IResponseData<BacklogWorkItemsApiModel>>
                workItemsInfoTask = _boardsApiService.GetBoardWorkItems(organization, project, team, backlogCategoryKey);

            // Doubling single quotes keeps the project name inside the WIQL string literal, so
            // Team's becomes Team''s.
            string escapedProject = project?.Replace("'", "''");

            // The query matches the Closed, Done and Resolved states and only the work item type
            // chosen in the filter.
            string closedQuery = "Select [System.Id] From WorkItems " +
                $"WHERE [System.TeamProject] = '{escapedProject}' and ([State] = 'Closed' or [State] = 'Done' or [State] = 'Resolved') " +
                $"and ( [System.WorkItemType]='{EnumsMapper.WorkItemTypeToKey(filterModel.Type)}' )";

            Task<IResponseData<WiqlQueryApiResult>> closedItemsInfoTask =
                _workItemsApiService.GetWorkItemsByQuery(organization, project, team, closedQuery);

            await Task.WhenAll(columnsInfoTask, workItemsInfoTask, closedItemsInfoTask);

            IResponseData<ItemsContainerApiModel<BoardColumnApiModel>> columnsInfo = await columnsInfoTask;
            IResponseData<BacklogWorkItemsApiModel> workItemsInfo = await workItemsInfoTask;
            IResponseData<WiqlQueryApiResult> closedItemsInfo = await closedItemsInfoTask;

            // If any one of the three responses failed, the method returns null and discards the
            // other two.
            if (columnsInfo.Success == false || workItemsInfo.Success == false || closedItemsInfo.Success == false) return null;

            List<string> workItemsId = workItemsInfo.Data.WorkItems?.Select(x => x.Target.Id).ToList();
            List<string> closedItemsId = closedItemsInfo.Data.WorkItems?.Select(x => x.Id.ToString()).ToList();

            // Closed ids are appended after the backlog ids, so an id found by both requests
            // appears twice in the details request.
            if (closedItemsId?.Count > 0) workItemsId?.AddRange(closedItemsId);

            // When there are no ids at all, the columns are returned with names only and the
            // details request is skipped.
            if (workItemsId?.Count == 0 && columnsInfo.Data.Items != null)
            {
                return new List<BoardColumnModel>(columnsInfo.Data.Items.Select(v => new BoardColumnModel() { Name = v.Name }));
            }

            IResponseData<ItemsContainerApiModel<WorkItemApiModel>> workItemsDetails =
                await _workItemsApiService.GetWorkItemsByIds(organization, workItemsId);

            if (workItemsDetails.Success == false) return null;

            IList<BoardColumnApiModel> columns = columnsInfo.Data.Items;
            IList<WorkItemApiModel> details = workItemsDetails.Data.Items;

            List<BoardColumnModel> result = new List<BoardColumnModel>();

            foreach (BoardColumnApiModel column in columns)
            {
                // An item is placed in a column when its BoardColumn field equals the column name.
                // The query is deferred, so the filters below stack on it and run only when the
                // collection is built.
                IEnumerable<WorkItemUiModel> workItems =
                    details.Where(x => x.Fields.BoardColumn == column.Name)
                            .Select(x => WorkItemsMapper.ToWorkItemModel(x));

                // Items are matched on the assignee descriptor. For the Unassigned entry, this
                // filter and the next one both apply in sequence.
                if (filterModel.Assignee?.DisplayName != null)
                {
                    workItems =
                        workItems.Where(v => v.AssignedTo?.Descriptor == filterModel.Assignee?.Descriptor);
                }

                if (filterModel.Assignee?.DisplayName == BaseStringResources.Unassigned)
                {
                    workItems =
                        workItems.Where(v => v.AssignedTo == null);
                }

                // Ungrouped means no type filter, so items of every type stay in the column.
                if (filterModel.Type != WorkItemType.Ungrouped)
                {
                    workItems =
                        workItems.Where(workItem => workItem.TypeModel.Type == filterModel.Type);
                }

                // Building the ObservableCollection enumerates the deferred query, so every filter
                // has been applied by this point.
                BoardColumnModel columnModel = new BoardColumnModel()
                {
                    Name = column.Name,
                    AllWorkItems = new ObservableCollection<WorkItemUiModel>(workItems)
                };

                result.Add(columnModel);
            }

            return result;
        }

        /// <summary>
        /// No token refresh happens here. A null response, Data or Value gives an empty list.
        /// </summary>
        public async Task<List<BacklogCategory>> GetBacklogLevels(string organizationName, string projectName, string defaultTeamId)
        {
            IResponseData<BacklogLevelConfigurationsListApiModel> levels =
                await _boardsApiService.GetBacklogListLevels(organizationName, projectName, defaultTeamId);

            List<BacklogCategory> result = new List<BacklogCategory>();

            List<BacklogLevelConfigurationApiModel> backlogLevels = levels?.Data?.Value?.ToList();

            if (backlogLevels == null) return result;

            foreach (BacklogLevelConfigurationApiModel level in backlogLevels)
            {
                // Hidden levels are skipped, and so are names that map to BacklogCategory.None.
                if (level.IsHidden) continue;

                BacklogCategory backlogCategory =
                    EnumsMapper.BacklogLevelConfigurationNameToBacklogCategory(level.Name);

                if (backlogCategory != BacklogCategory.None)
                {
                    result.Add(backlogCategory);
                }
            }

            return result;
        }
    }
}
