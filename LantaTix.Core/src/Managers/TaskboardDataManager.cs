/*
 * Builds the taskboard for one team iteration: each parent work item becomes a row whose child
 * items are sorted into board columns, and a child can be moved to another column. GetAllItems
 * first asks the taskboard service for its columns and per-item column placement. When no columns
 * come back, or the placement request reports NotFound, it makes up columns from the project's
 * process type and places children by their state name. Otherwise each child gets its taskboard
 * info first and is then grouped by that column name. The process type, team settings and project
 * members are read from the shared Settings object, and the default-column path writes new team
 * settings back into it.
 */
using System;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using System.Collections.Generic;
using LantaTix.Base.Models.UiModels.Enums;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using LantaTix.Core.Helpers;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;
using Microsoft.AppCenter.Crashes;

namespace LantaTix.Core.Managers
{
    /// <summary>
    /// Combines the taskboard, iteration, work-item, project and team services into UI models; it
    /// keeps no state of its own beyond these injected services.
    /// </summary>
    public class TaskboardDataManager : ITaskboardDataManager
    {
        private readonly ITaskboardApiService _taskboardApiService;
        private readonly IWorkItemsDataManager _workItemsDataManager;
        private readonly IIterationsDataManager _iterationsDataManager;
        private readonly ITokenService _tokenService;
        private readonly IProjectsApiService _projectsApiService;
        private readonly ITeamsApiService _teamsApiService;

        public TaskboardDataManager(ITaskboardApiService taskboardApiService, IWorkItemsDataManager workItemsDataManager, IIterationsDataManager iterationsDataManager, ITokenService tokenService, IProjectsApiService projectsApiService, ITeamsApiService teamsApiService)
        {
            _taskboardApiService = taskboardApiService;
            _workItemsDataManager = workItemsDataManager;
            _iterationsDataManager = iterationsDataManager;
            _tokenService = tokenService;
            _projectsApiService = projectsApiService;
            _teamsApiService = teamsApiService;
        }
        public async Task<IResponseData<IEnumerable<TaskboardItemUiModel>>> GetAllItems(string organizationName, string projectName, string teamId, string iterationId)
        {
            // The token is refreshed once, before the two calls that run at the same time below,
            // so they both use the same refreshed token.
            await _tokenService.RefreshToken();

            var availableColumnsDataTask = _taskboardApiService.GetColumns(organizationName, projectName, teamId);
            var taskboardWorkItemsTask = _taskboardApiService.GetAlldWorkItems(organizationName, projectName, teamId, iterationId);
            // Both requests are already running here; awaiting the finished tasks afterwards only
            // reads their results.
            await Task.WhenAll(availableColumnsDataTask, taskboardWorkItemsTask);
            var availableColumnsData = await availableColumnsDataTask;
            var taskboardWorkItems = await taskboardWorkItemsTask;

            // A null Data or Columns makes the lifted comparison null, which is not true, so the
            // negation sends null, zero and empty column lists alike to the default-column path.
            if (!(availableColumnsData.Data?.Columns?.Count() > 0) || taskboardWorkItems.Code == ResponseCode.NotFound)
            {
                var items = await _iterationsDataManager.GetIterationWorkItems(organizationName, projectName, teamId, iterationId, new WorkItemRevisionsFilterOptions { Expand = WorkItemExpandParameterEnum.All });
                // When the iteration has no items, this branch returns nothing and control falls
                // through to the normal path, which fetches the iteration items again.
                if (items.Data != null && items.Data.Count() > 0)
                {
                    // The process type picks the fixed column set, since the service supplied no
                    // columns.
                    var currentProcessType = Settings.CurrentProject.ProjectDetails.ProjectProcessType;
                    return await SetupTaskboardForProjectWithDefaultColumns(currentProcessType, items.Data);
                }
            }

            var iterationItems = await _iterationsDataManager.GetIterationWorkItems(organizationName, projectName, teamId, iterationId, new WorkItemRevisionsFilterOptions { Expand = WorkItemExpandParameterEnum.All });
            // Even with columns available, a failed placement request or an empty iteration ends
            // in UnknownError below.
            if (taskboardWorkItems.Success && iterationItems.Data != null && iterationItems.Data.Count() > 0)
            {
                // TaskboardInfo has to be set on every child before GroupItems, which groups by
                // TaskboardInfo.ColumnName; a failed taskboard work-item request has none to set.
                SetupTaskboardInfo(iterationItems.Data, taskboardWorkItems.Data?.Items);
                return new ResponseData<IEnumerable<TaskboardItemUiModel>>
                    {Code = ResponseCode.Success, Data = GroupItems(iterationItems.Data, availableColumnsData.Data?.Columns)};
            }
            return new ResponseData<IEnumerable<TaskboardItemUiModel>>
                {Code = ResponseCode.UnknownError};
        }

        /// <summary>
        /// Reloads the team settings for the project's default team, then builds a fixed list of
        /// column names from the process type and the team's bug behaviour, and places children by
        /// state.
        /// </summary>
        private async Task<ResponseData<IEnumerable<TaskboardItemUiModel>>> SetupTaskboardForProjectWithDefaultColumns(ProjectProcessType processType, IEnumerable<WorkItemRelationUiModel> allItems)
        {
            var columns = new List<BoardColumnApiModel>();
            var result = await _projectsApiService.GetProjectProperties(Settings.CurrentProject.Id, Settings.CurrentOrganization.OrganizationName, new[]{"System.Microsoft.TeamFoundation.Team.Default", "System.ProcessTemplateType"});
            // If the property lookup fails, Settings.TeamSettings keeps whatever value it already
            // had, and the switch below reads that value.
            if (result.Success && result.Data.Items != null)
            {
                // A missing property gives a null team id, which is still passed on to the
                // settings request.
                var teamId = result.Data.Items.FirstOrDefault(v => v.Name == "System.Microsoft.TeamFoundation.Team.Default")?.Value;
                Settings.TeamSettings = await _teamsApiService.GetTeamSettings(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Id, teamId);
            }

            switch (processType)
            {
                case ProjectProcessType.Scrum:
                    // Scrum with bugs handled like requirements, or not managed at all, gets the
                    // three task states; with bugs handled like tasks, the bug states are added to
                    // the list as well.
                    if (Settings.TeamSettings.BugsBehavior == TeamConfigurationBugs.BugsWithRequirements || Settings.TeamSettings.BugsBehavior == TeamConfigurationBugs.BugsAreNotManaged)
                    {
                        columns.Add(new BoardColumnApiModel {Name = "To Do"});
                        columns.Add(new BoardColumnApiModel {Name = "In Progress"});
                        columns.Add(new BoardColumnApiModel {Name = "Done"});
                    }
                    else if (Settings.TeamSettings.BugsBehavior == TeamConfigurationBugs.BugsWithTasks)
                    {
                        columns.Add(new BoardColumnApiModel {Name = "To Do"});
                        columns.Add(new BoardColumnApiModel {Name = "New"});
                        columns.Add(new BoardColumnApiModel {Name = "Approved"});
                        columns.Add(new BoardColumnApiModel {Name = "In Progress"});
                        columns.Add(new BoardColumnApiModel {Name = "Committed"});
                        columns.Add(new BoardColumnApiModel {Name = "Done"});
                    }
                    // A bug behaviour that matches neither test leaves the list empty, so every
                    // parent row ends up with no columns.
                    break;
                case ProjectProcessType.Cmmi:
                    columns.Add(new BoardColumnApiModel {Name = "Proposed"});
                    columns.Add(new BoardColumnApiModel {Name = "Active"});
                    columns.Add(new BoardColumnApiModel {Name = "Resolved"});
                    columns.Add(new BoardColumnApiModel {Name = "Closed"});
                    break;
                case ProjectProcessType.Agile:
                    if (Settings.TeamSettings.BugsBehavior == TeamConfigurationBugs.BugsWithRequirements || Settings.TeamSettings.BugsBehavior == TeamConfigurationBugs.BugsAreNotManaged)
                    {
                        columns.Add(new BoardColumnApiModel {Name = "New"});
                        columns.Add(new BoardColumnApiModel {Name = "Active"});
                        columns.Add(new BoardColumnApiModel {Name = "Closed"});
                    }
                    else if (Settings.TeamSettings.BugsBehavior == TeamConfigurationBugs.BugsWithTasks)
                    {
                        columns.Add(new BoardColumnApiModel {Name = "New"});
                        columns.Add(new BoardColumnApiModel {Name = "Active"});
                        columns.Add(new BoardColumnApiModel {Name = "Resolved"});
                        columns.Add(new BoardColumnApiModel {Name = "Closed"});
                    }
                    break;
                case ProjectProcessType.Basic:
                    columns.Add(new BoardColumnApiModel {Name = "To Do"});
                    columns.Add(new BoardColumnApiModel {Name = "Doing"});
                    columns.Add(new BoardColumnApiModel {Name = "Done"});
                    break;
                // An unknown process type is reported to crash tracking instead of throwing, and
                // the empty column list still produces a Success response.
                default:
                    Crashes.TrackError(new Exception(BaseStringResources.UnsopportedColumnException));
                    break;
            }

            return new ResponseData<IEnumerable<TaskboardItemUiModel>>
                {Code = ResponseCode.Success, Data = GroupItemsForDefaultColumns(allItems, columns)};
        }

        /// <summary>
        /// Turns each parent–children relation into one row; unlike GroupItems, placement is by
        /// work-item state and not by taskboard info.
        /// </summary>
        private IEnumerable<TaskboardItemUiModel> GroupItemsForDefaultColumns(IEnumerable<WorkItemRelationUiModel> inputItems, IEnumerable<BoardColumnApiModel> availableColumns)
        {
            if (inputItems == null)
                return new List<TaskboardItemUiModel>();

            return inputItems
                .Select(relation => new TaskboardItemUiModel
                {
                    ParentWorkItem = relation.Parent,
                    Columns = new ObservableCollection<BoardColumnModel>(GroupByColumnsForDefaultColumns(relation.Children, availableColumns))
            })
            .ToList();
        }

        /// <summary>
        /// Returns a fresh copy of the columns for each row, so rows do not share column objects or
        /// their item collections.
        /// </summary>
        private IEnumerable<BoardColumnModel> GroupByColumnsForDefaultColumns(IEnumerable<WorkItemUiModel> workItems, IEnumerable<BoardColumnApiModel> availableColumns)
        {
            if (workItems == null || availableColumns == null)
            {
                return new List<BoardColumnModel>();
            }
            var bannedWorkItemTypes = WorkItemsStatesHelper.GetBannedWorkItems(Settings.TeamSettings.BugsBehavior, Settings.CurrentProject.ProjectDetails.ProjectProcessType);
            // Drops children whose type the helper bans for the current bug behaviour and process
            // type.
            var taskboardWorkItems = workItems.Where(item => (!(item.TypeModel.Type == bannedWorkItemTypes.FirstOrDefault(bannedItem => bannedItem == item.TypeModel.Type))));

            var result = TaskboardMapper.ToBoardColumnModelList(availableColumns).ToList();

            foreach (var workItem in taskboardWorkItems)
            {
                // A child is matched to a column by exact, case-sensitive name, so a state such as
                // "Removed" with no matching column drops the child from the board.
                var column = result.FirstOrDefault(column => column.Name == workItem.State);
                if (column != null)
                {
                    (column.AllWorkItems ?? (column.AllWorkItems = new ObservableCollection<WorkItemUiModel>()))
                        .Add(workItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Same shape as GroupItemsForDefaultColumns, but it relies on SetupTaskboardInfo having
        /// run on every child.
        /// </summary>
        private IEnumerable<TaskboardItemUiModel> GroupItems(IEnumerable<WorkItemRelationUiModel> inputItems, IEnumerable<BoardColumnApiModel> availableColumns)
        {
            if (inputItems == null)
                return new List<TaskboardItemUiModel>();

            return inputItems
                .Select(relation => new TaskboardItemUiModel
                {
                    ParentWorkItem = relation.Parent,
                    Columns = new ObservableCollection<BoardColumnModel>(GroupByColumns(relation.Children, availableColumns))
                }).ToList();
        }

        /// <summary>
        /// Places children by the column name taken from the taskboard service instead of by state,
        /// so a child's column can differ from its raw state.
        /// </summary>
        private IEnumerable<BoardColumnModel> GroupByColumns(IEnumerable<WorkItemUiModel> workItems, IEnumerable<BoardColumnApiModel> availableColumns)
        {
            if (workItems == null || availableColumns == null)
            {
                return new List<BoardColumnModel>();
            }
            var bannedWorkItemTypes = WorkItemsStatesHelper.GetBannedWorkItems(Settings.TeamSettings.BugsBehavior, Settings.CurrentProject.ProjectDetails.ProjectProcessType);
            var taskboardWorkItems = workItems.Where(item => (!(item.TypeModel.Type == bannedWorkItemTypes.FirstOrDefault(bannedItem => bannedItem == item.TypeModel.Type))));

            var result = TaskboardMapper.ToBoardColumnModelList(availableColumns).ToList();

            foreach (var workItem in taskboardWorkItems)
            {
                // Reads TaskboardInfo.ColumnName directly, so each child reaching this line needs
                // its TaskboardInfo set.
                var column = result.FirstOrDefault(column => column.Name == workItem.TaskboardInfo.ColumnName);
                if (column != null)
                {
                    (column.AllWorkItems ?? (column.AllWorkItems = new ObservableCollection<WorkItemUiModel>()))
                        .Add(workItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Updates the work item first (state, assignee, parent link) and only asks the taskboard
        /// service to move it once that update succeeds.
        /// </summary>
        public async Task<IResponseData> MoveWorkItem(string organizationName, string projectName, string teamId, string iterationId, WorkItemUiModel workItem, TaskboardInfoModel newColumnInfo)
        {
            if (workItem == null || newColumnInfo == null)
                return new ResponseData(ResponseCode.UnknownError);

            await _tokenService.RefreshToken();

            var links = new List<LinkUiModel>();

            // On a parent change the existing parent link is cloned. The original is flagged for
            // removal and the clone points at the new parent, so the update both unlinks and
            // relinks. This expects the item to have a Parent link.
            if (workItem.TaskboardInfo.ParentChanged)
            {
                var previousParentLink = workItem.Links.FirstOrDefault(link =>
                    link.RelationType.RelationType == WorkItemRelationTypeEnum.Parent);
                // The clone is taken before Remove is set on the original.
                var newParentLink = (LinkUiModel) previousParentLink.Clone();
                previousParentLink.Remove = true;
                newParentLink.LinkedWorkItem = workItem.TaskboardInfo.ParentItem;

                // An Id of -1 marks a placeholder parent with no real link behind it, so only the
                // new link is sent; removing the placeholder is skipped.
                if (previousParentLink.LinkedWorkItem?.Id == -1)
                {
                    links = new List<LinkUiModel>
                    {
                        newParentLink
                    };
                }
                else
                {
                    links = new List<LinkUiModel>
                    {
                        previousParentLink,
                        newParentLink
                    };
                }
            }
            // An assignee who is not in the project's member list is cleared; a null assignee
            // matches only a member whose Descriptor is null.
            if (!Settings.CurrentProject.ProjectDetails.MembersList.Any(s => s.Descriptor == workItem.AssignedTo?.Descriptor))
            {
                workItem.AssignedTo = null;
            }
            // The target state falls back to the column name. For example, a column "Done" with no
            // State sets the state name to "Done".
            workItem.StateModel.Name = newColumnInfo.State ?? newColumnInfo.ColumnName;
            var result = await _workItemsDataManager.UpdateWorkItem(workItem, organizationName, projectName, links);

            if (result.Success)
            {
                return await _taskboardApiService.MoveWorkItem(organizationName, projectName,
                    teamId, iterationId, workItem.Id, newColumnInfo.ColumnName);
            }

            // On failure the update's message is shown in an alert, and the caller gets a plain
            // Failed code without that message.
            UserDialogs.Instance.Alert(result.Message);
            return new ResponseData(ResponseCode.Failed);
        }
        
        /// <summary>
        /// Gives every non-null child across all relations its taskboard placement, matched by
        /// work-item Id.
        /// </summary>
        private void SetupTaskboardInfo(IEnumerable<WorkItemRelationUiModel> inputItems, IEnumerable<TaskboardWorkItemInfoApiModel> taskboardWorkItems)
        {
            if (inputItems == null || taskboardWorkItems == null)
                return;

            // ToList is needed because ForEach is defined on List, not on IEnumerable.
            inputItems.Select(relation => relation.Children).SelectMany(group => group)
                .Where(workItem => workItem != null).ToList().ForEach(workItem =>
                {
                    // A child with no matching entry passes null to the mapper, so its
                    // TaskboardInfo is whatever the mapper returns for null.
                    workItem.TaskboardInfo = TaskboardMapper.ToTaskboardInfoModel(taskboardWorkItems.FirstOrDefault(item =>
                        item.Id == workItem.Id));
                });
        }
    }
}
