/*
 * Shows a board of work item columns for the current project and lets the user filter, search,
 * open, add and move work items between columns. Arriving with a filter from the popup runs
 * SetBoard and then RefreshBoard; otherwise RefreshPageData is hooked to ReloadDataEvent and
 * raised at once when nothing is loading. SetBoard resolves the board id from the filter's backlog
 * category, RefreshBoard fetches that board's columns, and FilterWorkItems narrows each column
 * locally. IsLoading is shared: the loaders set and clear it, and the refresh and select commands
 * do nothing while it is set.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.ViewModels.Popups;
using LantaTix.Core.ViewModels.Common;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace LantaTix.Core.ViewModels
{
    public class BoardsViewModel : BaseMasterDetailViewModel
    {
        readonly IWorkItemsApiService _workItemsApiService;
        readonly IBoardsDataManager _boardsDataManager;
        readonly IIterationsDataManager _iterationsDataManager;
        readonly IBoardsApiService _boardsApiService;

        /// <summary>
        /// Null until a filter arrives through navigation or SetFilterModel builds a default;
        /// FilterWorkItems, ExecuteFilterCommand and ExecuteAddNewWorkItemCommand read its members
        /// without a null check.
        /// </summary>
        private BoardFilterOptionsModel _filterModel;
        public BoardFilterOptionsModel FilterModel
        {
            get => _filterModel;
            set => SetProperty(ref _filterModel, value);
        }

        /// <summary>
        /// RefreshBoard saves this before replacing Items and writes it back afterwards, so the
        /// visible column is kept across a refresh.
        /// </summary>
        private int _currentPosition;
        public int CurrentPosition
        {
            get => _currentPosition;
            set => SetProperty(ref _currentPosition, value);
        }

        /// <summary>
        /// Turned off while Items is swapped and the position is restored, then turned back on.
        /// </summary>
        private bool _isAnimationEnabled;
        public bool IsAnimationEnabled
        {
            get => _isAnimationEnabled;
            set => SetProperty(ref _isAnimationEnabled, value);
        }

        /// <summary>
        /// Null means no text search; any non-null value, after trimming, is matched against titles
        /// and ids in FilterWorkItems.
        /// </summary>
        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        private ObservableRangeCollection<WorkItemType> _workItemTypeOptions;
        public ObservableRangeCollection<WorkItemType> WorkItemTypeOptions
        {
            get => _workItemTypeOptions;
            set => SetProperty(ref _workItemTypeOptions, value);
        }

        /// <summary>
        /// Each column keeps AllWorkItems as fetched, and FilterWorkItems rewrites only
        /// FilteredWorkItems from it.
        /// </summary>
        private ObservableRangeCollection<BoardColumnModel> _items;
        public ObservableRangeCollection<BoardColumnModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #region -- Commands --

        /// <summary>
        /// Each command is built on first access and the same instance is reused afterwards.
        /// </summary>
        private ICommand _filterCommand;
        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = new SerialCommand(ExecuteFilterCommand));

        private ICommand _refreshBoardCommand;
        public ICommand RefreshBoardCommand => _refreshBoardCommand ?? (_refreshBoardCommand = new SerialCommand(ExecuteRefreshBoardCommand));

        private ICommand _changeWorkItemColumnCommand;
        public ICommand ChangeWorkItemColumnCommand => _changeWorkItemColumnCommand ?? (_changeWorkItemColumnCommand = new SerialCommand<WorkItemUiModel>(ExecuteChangeWorkItemColumnCommand));

        private ICommand _selectWorkItemCommand;
        public ICommand SelectWorkItemCommand => _selectWorkItemCommand ?? (_selectWorkItemCommand = new SerialCommand<WorkItemUiModel>(ExecuteSelectWorkItemCommand));

        private ICommand _addNewWorkItemCommand;
        public ICommand AddNewWorkItemCommand => _addNewWorkItemCommand ?? (_addNewWorkItemCommand = new SerialCommand(ExecuteAddNewWorkItemCommand));

        private ICommand _searchWorkItemsCommand;
        public ICommand SearchWorkItemsCommand => _searchWorkItemsCommand ?? (_searchWorkItemsCommand = new SerialCommand(ExecuteSearchWorkItemsCommand));

        #endregion -- Commands Executions --

        public BoardsViewModel(INavigationService navigationService, IWorkItemsApiService workItemsApiService,
                                IProjectsDataManager projectsDataManager, IBoardsDataManager boardsDataManager,
                                IBoardsApiService boardsApiService, IIterationsDataManager iterationsDataManager, IEventAggregator eventAggregator)
                                : base(navigationService, projectsDataManager, eventAggregator)
        {
            _boardsDataManager = boardsDataManager;
            _workItemsApiService = workItemsApiService;
            _iterationsDataManager = iterationsDataManager;
            _boardsApiService = boardsApiService;
        }

        /// <summary>
        /// Declared async void, so every failure is caught here, and IsLoading is cleared before
        /// the error is reported.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                // The same key is written by ExecuteFilterCommand. The incoming model is copied
                // field by field into a new instance rather than kept.
                if (parameters.TryGetValue("BoardFilterOptionsModel", out BoardFilterOptionsModel filterModel))
                {
                    FilterModel = new BoardFilterOptionsModel
                    {
                        BoardId = filterModel.BoardId,
                        Type = filterModel.Type,
                        Assignee = filterModel.Assignee,
                        BacklogCategory = filterModel.BacklogCategory,
                        Iteration = filterModel.Iteration
                    };
                    await SetBoard();
                    await RefreshBoard();
                }

                await Task.Delay(500);

                // OnNavigatedFrom removes this handler, so repeated visits do not stack
                // subscriptions.
                ReloadDataEvent += RefreshPageData;

                // Raising the event with null arguments runs RefreshPageData directly; it is
                // skipped when a load is already in progress.
                if (!IsLoading)
                    ReloadDataEvent?.Invoke(null, null);
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        #region -- Private helpers --

        /// <summary>
        /// Sends a field-by-field copy of the current filter to the popup under the key that
        /// OnNavigatedTo reads back.
        /// </summary>
        async Task ExecuteFilterCommand()
        {
            var parameters = new NavigationParameters
            {
                { "BoardFilterOptionsModel",
                    new BoardFilterOptionsModel
                    {
                        BoardId = FilterModel.BoardId,
                        Type = FilterModel.Type,
                        Assignee = FilterModel.Assignee,
                        BacklogCategory = FilterModel.BacklogCategory,
                        Iteration = FilterModel.Iteration
                    }
                }
            };

            await NavigationService.Navigate<BoardFilterPopupViewModel>(parameters);
        }

        /// <summary>
        /// Ignored while loading. RefreshBoard catches its own exceptions, so IsRefreshing is
        /// always set back to false.
        /// </summary>
        async Task ExecuteRefreshBoardCommand()
        {
            if (IsLoading)
                return;

            IsRefreshing = true;
            await RefreshBoard();
            IsRefreshing = false;
        }

        /// <summary>
        /// The item's new state is the supported state whose name equals the column it was dropped
        /// into; if no state matches, StateModel becomes null. Reason is cleared before the fields
        /// are sent. The board is reloaded only when the update succeeds, otherwise the columns are
        /// left unchanged.
        /// </summary>
        async Task ExecuteChangeWorkItemColumnCommand(WorkItemUiModel workItem)
        {
            workItem.StateModel = workItem.TypeModel.SupportedStates.FirstOrDefault(v => v.Name == workItem.BoardColumn); // set the state that the Workitem is being moved to
            workItem.Reason = null;
            string organizationName = Settings.CurrentOrganization?.OrganizationName;
            string projectName = Settings.CurrentProject?.Name;

            var updateWorkItemFieldsApiModel = workItem.ToWorkItemApiModel().Fields;

            var result = await MakeRequest(_workItemsApiService.UpdateWorkItem(updateWorkItemFieldsApiModel, workItem.Id, organizationName, projectName, null), true);

            if (result.Success)
                await RefreshBoard();
        }

        /// <summary>
        /// Runs the local filter over the columns already loaded, without a server call; failures
        /// are reported with an empty message.
        /// </summary>
        void ExecuteSearchWorkItemsCommand()
        {
            try
            {
                FilterWorkItems();
            }
            catch (Exception ex)
            {
                HandleError(ex, "");
            }
        }

        /// <summary>
        /// The new item takes the filter's type and that type's first Proposed-category state, with
        /// area and iteration paths set to the project name. If the project supports no type
        /// matching the filter, TypeModel and StateModel are both null.
        /// </summary>
        async Task ExecuteAddNewWorkItemCommand()
        {
            var projectModel = Settings.CurrentProject;
            var typeModel = projectModel.ProjectDetails.SupportedWorkItemsTypesModels.FirstOrDefault(v => v.Type == FilterModel.Type);

            var newWorkItem = new WorkItemUiModel
            {
                TypeModel = typeModel,
                StateModel = typeModel?.SupportedStates.FirstOrDefault(v => v.Category == WorkItemCategory.Proposed),
                AreaPath = projectModel.Name,
                IterationPath = projectModel.Name,
                Tags = new ObservableRangeCollection<string>()
            };

            var navigationParameters = new NavigationParameters { { ConstantHelper.WorkItemUiModel, newWorkItem } };

            await NavigationService.Navigate<NewWorkItemPageViewModel>(navigationParameters);
        }

        /// <summary>
        /// Ignored while loading; the detail page receives workItem.Clone() rather than the
        /// instance held in the column.
        /// </summary>
        async Task ExecuteSelectWorkItemCommand(WorkItemUiModel workItem)
        {
            if (IsLoading)
                return;

            var navigationParameters = new NavigationParameters { { ConstantHelper.WorkItemUiModel, workItem.Clone() } };

            await NavigationService.Navigate<NewWorkItemPageViewModel>(navigationParameters);
        }

        /// <summary>
        /// Handler for ReloadDataEvent. It rebuilds the type options, creates a default filter only
        /// when none exists so a chosen filter survives reloads, then resolves the board and loads
        /// its content in that order, because RefreshBoard uses the BoardId that SetBoard writes.
        /// </summary>
        async void RefreshPageData(object o, EventArgs e)
        {
            try
            {
                WorkItemTypeOptions = new ObservableRangeCollection<WorkItemType>(Settings.CurrentProject.ProjectDetails.SupportedWorkItemsTypesModels.Select(v => v.Type));

                if (FilterModel == null)
                    SetFilterModel();

                await SetBoard();
 
                await RefreshBoard();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, "");
            }
        }

        /// <summary>
        /// Default filter: the first supported backlog category and the first work item type mapped
        /// from it. Missing or empty categories are reported through HandleError instead of being
        /// thrown, and FilterModel stays null.
        /// </summary>
        void SetFilterModel()
        {
            var projectDetails = Settings.CurrentProject?.ProjectDetails;

            if (projectDetails != null && projectDetails?.SupportedBacklogCategories != null && projectDetails.SupportedBacklogCategories.Any())
            {
                WorkItemTypeOptions = new ObservableRangeCollection<WorkItemType>(projectDetails.SupportedWorkItemsTypesModels.Select(v => v.Type));
                FilterModel = new BoardFilterOptionsModel
                {
                    Type = EnumsMapper.BacklogCategoryToSupportedWorkItemTypes(projectDetails.SupportedBacklogCategories.First()).First(),
                    BacklogCategory = projectDetails.SupportedBacklogCategories.First()
                };
            }
            else
                HandleError(new ArgumentNullException($"In {nameof(BoardsViewModel)}.{nameof(SetFilterModel)}(): projectDetails is null - {projectDetails == null}, " +
                                            $"SupportedBacklogCategories is null - {projectDetails?.SupportedBacklogCategories == null}, " +
                                            $"SupportedBacklogCategories is not empty - {projectDetails?.SupportedBacklogCategories?.Any() == true}"), "");
        }

        async Task SetBoard()
        {
            // This method has no catch: if GetBoards throws, the exception reaches the caller's
            // handler, which clears IsLoading.
            IsLoading = true;

            //Get Boards 
            var response = await _boardsDataManager.GetBoards(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId);
            // The board is looked up by the backlog category's display name. If none matches,
            // BoardId becomes null and is still assigned; with no filter there is no board.
            var boardId = FilterModel == null ? null : response.FirstOrDefault(v => v.Name == EnumsMapper.BacklogCategoryToString(FilterModel.BacklogCategory))?.Id;

            // With no filter, boardId is null and FilterModel?.BoardId is null too, so the
            // comparison is false and FilterModel is not dereferenced.
            if (FilterModel?.BoardId != boardId)
                FilterModel.BoardId = boardId;

            IsLoading = false;
        }

        /// <summary>
        /// Catches its own failures, clears IsLoading and reports the message, so callers continue
        /// after an error.
        /// </summary>
        async Task RefreshBoard()
        {
            try
            {
                IsLoading = true;

                var response = await _boardsDataManager.GetBoardContent(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name,
                                                                        Settings.CurrentProject.ProjectDetails.DefaultTeamId, FilterModel);

                var savedPosition = CurrentPosition;

                IsAnimationEnabled = false;
                // A null response becomes an empty list, so Items is never null after a successful
                // fetch.
                Items = new ObservableRangeCollection<BoardColumnModel>(response ?? new List<BoardColumnModel>());
                CurrentPosition = savedPosition;
                IsAnimationEnabled = true;

                // Search and iteration filters are re-applied to the freshly fetched columns, so
                // they persist across refreshes.
                FilterWorkItems();
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        /// <summary>
        /// When there is no search text and no iteration, it returns early and each column keeps
        /// the FilteredWorkItems it was fetched with. Matching uses string.Contains, which is
        /// case-sensitive.
        /// </summary>
        void FilterWorkItems()
        {
            if (SearchText == null && string.IsNullOrWhiteSpace(FilterModel.Iteration))
                return;

            Items?.ForEach(item =>
            {
                try
                {
                    // With both set, an id match is enough, but a title match also needs the
                    // iteration. Example: SearchText " 42 " and Iteration "Sprint 1" keep item 142
                    // from any iteration, while a title "fix 42" is kept only if its IterationPath
                    // contains "Sprint 1".
                    if (SearchText != null && !string.IsNullOrWhiteSpace(FilterModel.Iteration))
                        item.FilteredWorkItems = new ObservableCollection<WorkItemUiModel>(item.AllWorkItems.Where(v => (v.Title.Value.Contains(SearchText.Trim()) && v.IterationPath.Contains(FilterModel.Iteration)) || (v.Id.ToString().Contains(SearchText.Trim()))));
                    else if (SearchText != null)
                        item.FilteredWorkItems = new ObservableCollection<WorkItemUiModel>(item.AllWorkItems.Where(v => (v.Title.Value.Contains(SearchText.Trim())) || v.Id.ToString().Contains(SearchText.Trim())));
                    else
                        item.FilteredWorkItems = new ObservableCollection<WorkItemUiModel>(item.AllWorkItems.Where(v => v.IterationPath.Contains(FilterModel.Iteration)));
                }
                catch (Exception ex)
                {
                    // Errors are caught per column, so one failing column does not stop the rest
                    // from being filtered.
                    HandleError(ex, ex.Message);
                }
            });
        }

        #endregion -- Private helpers --

        /// <summary>
        /// Removes the ReloadDataEvent handler added in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            ReloadDataEvent -= RefreshPageData;
        }
    }
}
