/*
 * Shows the team's current sprint as a board and keeps it in step with the server. Every visit
 * calls ReloadTaskboard. It finds the current sprint if none is cached, fetches that sprint's
 * taskboard rows and copies each column's AllWorkItems into FilteredWorkItems. A drop runs
 * MoveWorkItem, which stamps the item with the target column's name and state, sends the move, and
 * then reloads the whole board. IsLoading gates reloads, moves and selection, so an action that
 * arrives during a load is dropped. RefreshPageData is attached to ReloadDataEvent only between
 * OnNavigatedTo and OnNavigatedFrom.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Common;
using Prism.Events;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    /// <summary>
    /// Taskboard of the current sprint: one row per parent work item, its children in the taskboard
    /// columns. An item moves to another column by a drop.
    /// </summary>
    public class TaskboardPageViewModel : BaseMasterDetailViewModel
    {
        private readonly ITaskboardDataManager _taskboardDataManager;
        private readonly IIterationsDataManager _iterationsDataManager;

        /// <summary>
        /// Null until a sprint whose status is Current is found. While it stays null the board
        /// loads with no rows.
        /// </summary>
        private IterationUiModel _currentIteration;
        private ObservableRangeCollection<TaskboardItemUiModel> _items;
        private string _emptyListMessage;

        #region Properties

        public IterationUiModel CurrentIteration
        {
            get => _currentIteration;
            set => SetProperty(ref _currentIteration, value);
        }

        public ObservableRangeCollection<TaskboardItemUiModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string EmptyListMessage
        {
            get => _emptyListMessage;
            set => SetProperty(ref _emptyListMessage, value);
        }

        public ICommand ChangeWorkItemColumnCommand { get; }
        public ICommand SelectWorkItemCommand { get; }

        #endregion

        public TaskboardPageViewModel(INavigationService navigationService, IProjectsDataManager projectsDataManager,
            ITaskboardDataManager taskboardDataManager, IIterationsDataManager iterationsDataManager, IEventAggregator eventAggregator)
            : base(navigationService, projectsDataManager, eventAggregator)
        {
            _taskboardDataManager = taskboardDataManager;
            _iterationsDataManager = iterationsDataManager;

            // A dropped item already carries its new column name (set by the carousel).
            ChangeWorkItemColumnCommand = new SerialCommand<WorkItemUiModel>(item => MoveWorkItem(item, item.BoardColumn));
            SelectWorkItemCommand = new SerialCommand<WorkItemUiModel>(SelectWorkItem);

            // Set once here, and nothing in this class changes it later.
            EmptyListMessage = BaseStringResources.NoWorkScheduledMessage;
        }

        #region Overrides

        /// <summary>
        /// The method is async void because it overrides a void method. Exceptions cannot reach the
        /// caller, so they are caught below.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                // Loaded on every visit, so changes made on the item page show on return.
                if (!IsLoading)
                    await ReloadTaskboard();

                // Each visit adds the handler and OnNavigatedFrom removes it. The two calls must
                // stay paired, or every extra subscription would run RefreshPageData again per
                // event.
                ReloadDataEvent += RefreshPageData;
            }
            catch (Exception ex)
            {
                // IsLoading is reset here so that later visits, drops and taps are not blocked
                // after a failed load.
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            ReloadDataEvent -= RefreshPageData;
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// RefreshPageData is skipped while a load runs, so an event that arrives mid-load does not
        /// start a second reload.
        /// </summary>
        private async void RefreshPageData(object sender, EventArgs e)
        {
            if (!IsLoading)
            {
                // Another project may have been chosen, so its current sprint is looked up again.
                CurrentIteration = null;
                await ReloadTaskboard();
            }
        }

        private async Task ReloadTaskboard()
        {
            try
            {
                IsLoading = true;

                // Nothing here is null-checked. A missing organization, project or project details
                // throws into the catch below and goes to HandleError.
                var organizationName = Settings.CurrentOrganization.OrganizationName;
                var project = Settings.CurrentProject;
                var teamId = project.ProjectDetails.DefaultTeamId;

                // The sprint is cached across visits. Only RefreshPageData clears it, so plain
                // returns to the page reuse the same sprint id.
                if (CurrentIteration == null)
                {
                    var iterations = await _iterationsDataManager.GetIterations(organizationName, project.Name, teamId);
                    // A null response or no sprint marked Current leaves CurrentIteration null.
                    // The next statement then takes null items, and the board gets an empty
                    // collection.
                    CurrentIteration = iterations.Data?.FirstOrDefault(iteration => iteration.SprintStatus == SprintStatusEnum.Current);
                }

                var items = CurrentIteration == null ? null
                    : (await _taskboardDataManager.GetAllItems(organizationName, project.Name, teamId, CurrentIteration.Id)).Data;

                Items = new ObservableRangeCollection<TaskboardItemUiModel>(items ?? Enumerable.Empty<TaskboardItemUiModel>());
                // The manager fills AllWorkItems only; the column lists show FilteredWorkItems.
                foreach (var column in Items.SelectMany(item => item.Columns))
                    column.FilteredWorkItems = new ObservableCollection<WorkItemUiModel>(column.AllWorkItems);

                // IsLoading is cleared on the success path here and in the catch, not in a finally
                // block.
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        private async Task MoveWorkItem(WorkItemUiModel workItem, string columnName)
        {
            // The search covers the columns of every row and takes the first one with that name.
            // Only its Name and State are used. For example, with two rows that both have an
            // "Active" column, the first row's column is taken.
            var column = Items?.SelectMany(item => item.Columns).FirstOrDefault(boardColumn => boardColumn.Name == columnName);
            // With no rows loaded, column is null and the method returns. So when CurrentIteration
            // is read below, rows exist, which means a sprint was found.
            if (workItem == null || column == null || IsLoading)
                return;

            // The item's taskboard info becomes the target column's; its parent stays the same.
            workItem.TaskboardInfo = new TaskboardInfoModel { ColumnName = column.Name, State = column.State };

            // IsLoading stays set for the length of the request, so further drops and taps on
            // items are ignored until it ends.
            IsLoading = true;
            var result = await _taskboardDataManager.MoveWorkItem(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name,
                Settings.CurrentProject.ProjectDetails.DefaultTeamId, CurrentIteration.Id, workItem, workItem.TaskboardInfo);
            IsLoading = false;

            // A failed update was already shown by the manager; the board is reloaded either way.
            if (!result.Success && result.Code != ResponseCode.Failed)
                UserDialogs.Alert(result.Message ?? BaseStringResources.RequestError);

            // Reloading shows the server's state, so a move the server refused is undone on screen
            // even after the carousel moved the item.
            await ReloadTaskboard();
        }

        private async Task SelectWorkItem(WorkItemUiModel workItem)
        {
            // A tap is ignored while a load or a move runs.
            if (workItem == null || IsLoading)
                return;

            // The page gets a clone, so edits made there do not touch the objects shown on the
            // board until the next reload.
            await NavigationService.Navigate<NewWorkItemPageViewModel>(new NavigationParameters { { ConstantHelper.WorkItemUiModel, workItem.Clone() } });
        }

        #endregion
    }
}
