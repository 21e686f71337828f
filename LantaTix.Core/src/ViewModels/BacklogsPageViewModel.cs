/*
 * Loads the backlog items of the current project for the filter's backlog category and shows them
 * as a flat list. Each row can be expanded in place into its child work items, and the list can be
 * narrowed by filter options or by a typed search term. Three lists hold the state:
 * _inputBacklogItems is the last loaded result, _filteredBacklogs is that result narrowed by the
 * filter, and BacklogItems is the bound list rebuilt from either one or from search results.
 * Arriving on the page sets a default filter, then either applies a filter passed in or loads the
 * backlog when nothing is loaded, and subscribes to ReloadDataEvent, which OnNavigatedFrom
 * removes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.ViewModels.Popups;
using Prism.Events;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class BacklogsPageViewModel : BaseMasterDetailViewModel
    {
        private readonly IBacklogsDataManager _backlogsDataManager;
        private readonly IWorkItemsDataManager _workItemsDataManager;

        private Task<IEnumerable<string>> _getAvailableIterationsTask;
        /// <summary>
        /// Holds the current search term and starts empty. Term reads and writes it, so setting
        /// Term pushes a value into the throttled search pipeline built in the constructor.
        /// </summary>
        private readonly BehaviorSubject<string> _term = new BehaviorSubject<string>(string.Empty);
        /// <summary>
        /// Items of the last successful load. Filtering, resetting and the copy sent to the filter
        /// popup all start from this list.
        /// </summary>
        private ObservableRangeCollection<BacklogItemUiModel> _inputBacklogItems;
        /// <summary>
        /// The loaded list narrowed by the current filter predicates. Term searches run over it,
        /// and it equals the loaded list again after a reload or reset.
        /// </summary>
        private ObservableRangeCollection<BacklogItemUiModel> _filteredBacklogs;

        /// <summary>
        /// Null until the first navigation creates the default filter in SetFilterModel.
        /// </summary>
        private BoardFilterOptionsModel _filterModel;

        #region Pubic properties

        public BoardFilterOptionsModel FilterModel
        {
            get => _filterModel;
            set => SetProperty(ref _filterModel, value);
        }

        private ObservableRangeCollection<BacklogItemUiModel> _backlogItems;

        public ObservableRangeCollection<BacklogItemUiModel> BacklogItems
        {
            get => _backlogItems;
            set => SetProperty(ref _backlogItems, value);
        }

        /// <summary>
        /// Setting raises no property change itself; the value goes into the subject, and the
        /// search runs after 300 ms without a newer term.
        /// </summary>
        public string Term
        {
            get => _term.Value;
            set => _term.OnNext(value);
        }

        private bool _isPlainView;

        /// <summary>
        /// True while BacklogItems holds filter or search results rather than the full loaded list.
        /// ExecuteTermSearch reads it to decide whether a short or cleared term must restore a
        /// list.
        /// </summary>
        public bool IsPlainView
        {
            get => _isPlainView;
            set => SetProperty(ref _isPlainView, value);
        }

        private bool _isSearching;

        public bool IsSearching
        {
            get => _isSearching;
            set => SetProperty(ref _isSearching, value);
        }

        private BacklogCategory _selectedBacklogCategory;

        public BacklogCategory SelectedBacklogCategory
        {
            get => _selectedBacklogCategory;
            set => SetProperty(ref _selectedBacklogCategory, value);
        }

        private ObservableCollection<TeamMemberModel> _assignees;

        public ObservableCollection<TeamMemberModel> Assignees
        {
            get => _assignees;
            set => SetProperty(ref _assignees, value);
        }

        private ObservableCollection<BacklogCategory> _backlogCategories;

        public ObservableCollection<BacklogCategory> BacklogCategories
        {
            get => _backlogCategories;
            set => SetProperty(ref _backlogCategories, value);
        }

        private TeamMemberModel _selectedAssignee;

        public TeamMemberModel SelectedAssignee
        {
            get => _selectedAssignee;
            set => SetProperty(ref _selectedAssignee, value);
        }

        private string _emptyListMessage;

        public string EmptyListMessage
        {
            get => _emptyListMessage;
            set => SetProperty(ref _emptyListMessage, value);
        }

        public ICommand ShowOrHideLinksCommand { get; }

        public ICommand BacklogItemSelectedCommand { get; }

        public ICommand ReloadBacklogsCommand { get; }

        public ICommand FilterCommand { get; }

        #endregion

        #region Constructor

        public BacklogsPageViewModel(INavigationService navigationService, IBacklogsDataManager backlogsDataManager, IProjectsDataManager projectsDataManager, IWorkItemsDataManager workItemsDataManager, IEventAggregator eventAggregator) : base(navigationService, projectsDataManager, eventAggregator)
        {
            _backlogsDataManager = backlogsDataManager;
            _workItemsDataManager = workItemsDataManager;

            ShowOrHideLinksCommand = new SerialCommand<BacklogItemUiModel>(ShowOrHideWorkItem);
            BacklogItemSelectedCommand = new SerialCommand<BacklogItemUiModel>(BacklogItemSelected);
            FilterCommand = new SerialCommand(OpenFilter);
            ReloadBacklogsCommand = new SerialCommand(async () =>
            {
                // The reload command checks IsLoading itself, so invoking it during a running load
                // does nothing.
                if (!IsLoading)
                {
                    await ReloadBacklogs();
                }
            });

            // All three lists start empty, so the bound list, search and filter code never meet
            // null before the first load.
            BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>();
            _inputBacklogItems = new ObservableRangeCollection<BacklogItemUiModel>();
            _filteredBacklogs = new ObservableRangeCollection<BacklogItemUiModel>();

            // Searches run only after 300 ms with no new term, so typing "abcd" quickly starts one
            // search for "abcd" rather than four, on the UI thread that the lists are bound on. The
            // handler is async void inside Subscribe, so its exceptions do not reach the observable.
            _term.Throttle(TimeSpan.FromMilliseconds(300)).ObserveOn(SynchronizationContext.Current).Subscribe(async term => await ExecuteTermSearch(term));

            // Default empty-list text. HandleSearchResults replaces it with the not-found text
            // when nothing matches, and no code here sets it back.
            EmptyListMessage = BaseStringResources.EmptyListMessage;
        }

        #endregion

        /// <summary>
        /// The default filter is the Feature type with the project's first supported backlog
        /// category. That category decides which backlog ReloadBacklogs requests.
        /// </summary>
        private async Task SetFilterModel()
        {
            var projectDetails = Settings.CurrentProject?.ProjectDetails;

            FilterModel = new BoardFilterOptionsModel{ Type = WorkItemType.Feature, BacklogCategory = projectDetails.SupportedBacklogCategories[0]};
        }

        #region Overriden methods

        /// <summary>
        /// The method is async void, so this try/catch is the only place its failures are reported.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                // The default filter is created once; later visits keep whatever filter is
                // current.
                if (FilterModel == null)
                {
                    await SetFilterModel();
                }

                // This is the same key that OpenFilter uses to send the filter out. A clone is
                // applied so later changes to the passed object do not alter FilterModel.
                if (parameters.TryGetValue(ConstantHelper.FilterModelNavigationConstant,
                    out BoardFilterOptionsModel filterModel))
                {
                    await ApplyFilters((BoardFilterOptionsModel) filterModel.Clone());
                }
                else if (!IsLoading)
                {
                    // Loads only when nothing is loaded yet, so returning to the page keeps the
                    // current list.
                    if (!(_inputBacklogItems?.Count > 0))
                    {
                        await ReloadBacklogs();
                    }
                }

                // Paired with the removal in OnNavigatedFrom.
                ReloadDataEvent += RefreshPageData;
            }
            catch (Exception e)
            {
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// Handler for ReloadDataEvent; it skips the reload while another load is running.
        /// </summary>
        private async void RefreshPageData(object o, EventArgs e)
        {
            if (!IsLoading)
                await ReloadBacklogs();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the bound list and fetches the backlog for the filter's category. It stores the
        /// result as both the loaded and the filtered list, so any earlier filter result is
        /// dropped. A null or empty response goes to HandleSearchResults for the not-found message
        /// and leaves the stored lists as they were.
        /// </summary>
        private async Task ReloadBacklogs()
        {
            try
            {
                BacklogItems.Clear();
                IsLoading = true;
                // GetBacklogsGroups returns an empty list when the request throws, and null when
                // the response has no data.
                var response = (await GetBacklogsGroups())?.ToList();
                if (response != null && response.ToList().Count > 0)
                {
                    _inputBacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(response);
                    _filteredBacklogs = new ObservableRangeCollection<BacklogItemUiModel>(response);
                }
                else
                {
                    HandleSearchResults(response);
                    return;
                }

                IsLoading = false;

                // Copying into a new collection means rows inserted by expanding go into
                // BacklogItems only, while _inputBacklogItems keeps just the loaded items.
                BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(_inputBacklogItems);

                _inputBacklogItems.Select(backlogItem => backlogItem.ParentWorkItem).LoadWorkItemIcons(_workItemsDataManager);
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// Requests items for the organization, project, default team and the key of the filter's
        /// category. It wraps each returned work item in a BacklogItemUiModel at the default level;
        /// the lazy Select runs when the caller calls ToList.
        /// </summary>
        private async Task<IEnumerable<BacklogItemUiModel>> GetBacklogsGroups()
        {
            try
            {
                return (await MakeRequest(_backlogsDataManager.GetBacklogsItems(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId, FilterModel.BacklogCategory.BacklogCategoryToBacklogCategoryKey()), true)).Data?.Select(backlogItem => new BacklogItemUiModel {ParentWorkItem = backlogItem});
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
                return new List<BacklogItemUiModel>();
            }
        }

        /// <summary>
        /// Toggles a row within BacklogItems: an unfolded row is collapsed and any other row is
        /// expanded.
        /// </summary>
        private async Task ShowOrHideWorkItem(BacklogItemUiModel selectedBacklogItem)
        {
            if (selectedBacklogItem == null)
            {
                return;
            }

            if (!selectedBacklogItem.Unfolded)
            {
                await ExpandSection(BacklogItems, selectedBacklogItem);
            }
            else
            {
                CollapseSection(BacklogItems, selectedBacklogItem);
            }
        }

        /// <summary>
        /// Expands children of workItem.
        /// </summary>
        /// <param name="targetList">List where we will expand section.</param>
        /// <param name="parentItem">Parent workitem which will be expanded.</param>
        private async Task ExpandSection(ObservableRangeCollection<BacklogItemUiModel> targetList, BacklogItemUiModel parentItem)
        {
            // Marked unfolded first, so the next toggle of this row collapses it.
            parentItem.Unfolded = true;

            // Children are built from the work item's links only when none exist yet. A parent
            // that already has children reuses them, along with their own state.
            if (!(parentItem.Children?.Count > 0))
            {
                UpdateChildren(parentItem);
            }

            // An item without child links has no children to fetch or show.
            if (parentItem.Children == null)
            {
                return;
            }

            // Links of the children are fetched once per parent so that each child can in turn be
            // expanded. The flag is set even when a fetch fails, because FetchLinks reports its
            // own errors.
            if (!parentItem.ChildrenLinksLoaded)
            {
                parentItem.LinksLoading = true;
                await FetchLinks(parentItem.Children.Select(child => child.ParentWorkItem));
                parentItem.LinksLoading = false;
            }

            parentItem.ChildrenLinksLoaded = true;

            // Children go directly below the parent, in order. Example: a parent at index 4 with
            // three children puts them at 5, 6 and 7 and pushes later rows down.
            var insertPosition = targetList.IndexOf(parentItem) + 1;

            foreach (var child in parentItem.Children)
            {
                targetList.Insert(insertPosition++, child);
            }
        }

        /// <summary>
        /// Collapses root section.
        /// </summary>
        /// <param name="targetList">List where we will collapse section.</param>
        /// <param name="parentItem">Parent workitem which will be collapsed.</param>
        private void CollapseSection(ObservableRangeCollection<BacklogItemUiModel> targetList, BacklogItemUiModel parentItem)
        {
            var rangeToRemove = new List<BacklogItemUiModel>();

            // Removes each row after the parent that has a deeper LevelCounter, and stops at the
            // first row at the parent's level or above. Example: for a parent at index 2 and level
            // 0, with rows 3 and 4 at levels 1 and 2 and row 5 at level 0, rows 3 and 4 are
            // removed.
            var firstDescendantPosition = targetList.IndexOf(parentItem) + 1;

            for (var i = firstDescendantPosition;
                i < targetList.Count && targetList[i].LevelCounter > parentItem.LevelCounter;
                i++)
            {
                // Removed rows are marked folded. When the parent is expanded again, its reused
                // child objects show as folded and their own children stay hidden.
                targetList[i].Unfolded = false;
                rangeToRemove.Add(targetList[i]);
            }

            // All rows are removed in one batch with a Reset notification instead of one event per
            // row.
            targetList.RemoveRange(rangeToRemove, NotifyCollectionChangedAction.Reset);
            parentItem.Unfolded = false;
        }

        /// <summary>
        /// Builds Children from the work item's links of relation type Child, one level deeper than
        /// the parent. With no links or no child links, Children stays unchanged.
        /// </summary>
        private void UpdateChildren(BacklogItemUiModel parentItem)
        {
            if (parentItem?.ParentWorkItem?.Links == null)
            {
                return;
            }

            var children = parentItem.ParentWorkItem.Links
                .Where(link => link.RelationType.RelationType == WorkItemRelationTypeEnum.Child)
                .Select(link => link.LinkedWorkItem)
                .ToList();

            if (children.Any())
            {
                // The last child in link order gets IsLastInGruop set, and children reused on a
                // later expand keep it.
                children.Last().IsLastInGruop = true;
                // Icons are requested for the child work items before they are wrapped.
                children.LoadWorkItemIcons(_workItemsDataManager);
                parentItem.Children = new ObservableCollection<BacklogItemUiModel>(
                    children.Select(childWorkItem => new BacklogItemUiModel
                    {
                        ParentWorkItem = childWorkItem,
                        LevelCounter = parentItem.LevelCounter + 1
                    }));
            }
        }

        /// <summary>
        /// Fetch child work items from work item object.
        /// </summary>
        /// <param name="workItems">Work items whose children work items we will fetch.</param>
        private async Task FetchLinks(IEnumerable<WorkItemUiModel> workItems)
        {
            try
            {
                await Task.WhenAll(workItems.Select(async workItem =>
                {
                    if (workItem.Links?.Count > 0)
                    {
                        return;
                    }

                    var response = (await MakeRequest(_workItemsDataManager.GetWorkItemLinks(Settings.CurrentOrganization?.OrganizationName, workItem.Id), false)).Data?.ToList();
                    if (response != null && response.Count > 0)
                    {
                        workItem.Links = new ObservableCollection<LinkUiModel>(response);
                    }
                }));
            }
            catch (Exception e)
            {
                HandleError(e, e.Message);
            }
        }


        /// <summary>
        /// Call when we select WorkItem and navigates to DetailsWorkItemsPage.
        /// </summary>
        /// <param name="selectedWorkItem">Selected Work Item.</param>
        private async Task BacklogItemSelected(BacklogItemUiModel selectedWorkItem)
        {
            // Passes the underlying work item, not the row wrapper, to the work item page.
            await NavigationService.Navigate<NewWorkItemPageViewModel>(parameters: new NavigationParameters { { ConstantHelper.WorkItemUiModel, selectedWorkItem.ParentWorkItem } });
        }

        /// <summary>
        /// Searches need at least three characters. A shorter or empty term changes nothing unless
        /// results are showing. In that case rows are folded and the list returns to the full
        /// loaded list when the filter is at its defaults (no iteration, no assignee, type All or
        /// Feature), or otherwise to the filtered list.
        /// </summary>
        private async Task ExecuteTermSearch(string term)
        {
            if (string.IsNullOrEmpty(term) || term.Length < 3)
            {
                if (IsPlainView)
                {
                    FetchExpandState(_inputBacklogItems);
                    BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(_filteredBacklogs);

                    if (string.IsNullOrEmpty(FilterModel.Iteration) && (string.IsNullOrEmpty(FilterModel.Assignee?.Id)
                                                                        && string.IsNullOrEmpty(FilterModel.Assignee?.DisplayName))
                                                                    && (FilterModel.Type == WorkItemType.All ||
                                                                        FilterModel.Type == WorkItemType.Feature))
                    {
                        BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(_inputBacklogItems);
                        IsPlainView = false;
                    }
                    else
                    {
                        BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(_filteredBacklogs);
                    }
                }
                return;
            }

            IsSearching = true;
            try
            {
                // Searches only the filtered list, so a term narrows the current filter's results
                // rather than the whole backlog.
                var searchResults = await _backlogsDataManager.SearchBacklogItem(_filteredBacklogs, term, TermSearchPredicate, Settings.CurrentOrganization.OrganizationName);

                IsSearching = false;
                HandleSearchResults(searchResults);
            }
            catch (Exception e)
            {
                IsSearching = false;
                HandleError(e, "");
            }

            // Set after success and failure alike, so that a later short or cleared term restores
            // a list.
            IsPlainView = true;
        }

        /// <summary>
        /// Sends the popup a clone of the filter and a copy of the loaded list, so changes made
        /// there leave this page's state alone until a filter comes back through OnNavigatedTo.
        /// </summary>
        private async Task OpenFilter()
        {
            if (FilterModel == null)
            {
                return;
            }

            await NavigationService.Navigate<BacklogsFilterPopupViewModel>(parameters: new NavigationParameters
            {
                {
                    ConstantHelper.FilterModelNavigationConstant, FilterModel.Clone()
                },
                {
                    "ObservableRangeCollection",
                    new ObservableRangeCollection<BacklogItemUiModel>(_inputBacklogItems)
                },
            });
        }

        /// <summary>
        /// Keeps the items for which every predicate holds by running the data manager's search
        /// over the loaded list. The term is a single space, which the combined predicate ignores.
        /// With no predicates the filter is reset instead, and either way the result becomes the
        /// list that term searches use.
        /// </summary>
        private async Task FilterWorkItems(params Func<WorkItemUiModel, bool>[] predicates)
        {
            if (predicates?.Count() > 0)
            {
                BacklogItems.Clear();
                IsLoading = true;
                var backlogItems = await _backlogsDataManager.SearchBacklogItem(_inputBacklogItems, " ", (workItem, term) => !predicates.Any(predicate => !predicate(workItem)), Settings.CurrentOrganization.OrganizationName);
                IsLoading = false;
                HandleSearchResults(backlogItems);
                // Copies the bound list, which HandleSearchResults set to the matches or to an
                // empty list.
                _filteredBacklogs = new ObservableRangeCollection<BacklogItemUiModel>(BacklogItems);
            }
            else
            {
                ResetFilter();
            }
        }

        /// <summary>
        /// A new backlog category needs a fresh load before filtering, since the loaded list holds
        /// one category only. The category is written into the current FilterModel first because
        /// GetBacklogsGroups reads it from there.
        /// </summary>
        private async Task ApplyFilters(BoardFilterOptionsModel newFilter)
        {
            if (newFilter == null)
            {
                return;
            }

            if (newFilter.BacklogCategory != FilterModel.BacklogCategory)
            {
                FilterModel.BacklogCategory = newFilter.BacklogCategory;
                await ReloadBacklogs();
            }


            // Replaced after any reload, because the predicates read FilterModel rather than
            // newFilter.
            FilterModel = newFilter;

            var predicates = new List<Func<WorkItemUiModel, bool>>();

            if (!string.IsNullOrEmpty(newFilter.Iteration))
            {
                predicates.Add(IterationsSearchPredicate);
            }

            // An assignee counts as set when it has either an id or a display name.
            if (!(string.IsNullOrEmpty(newFilter.Assignee?.Id) && string.IsNullOrEmpty(newFilter.Assignee?.DisplayName)))
            {
                predicates.Add(AssigneeSearchPredicate);
            }

            // All adds no type predicate; Feature and every other type match by equality.
            if (newFilter.Type != WorkItemType.All)
            {
                predicates.Add(TypeSearchPredicate);
            }

            await FilterWorkItems(predicates.ToArray());
        }

        /// <summary>
        /// Shows non-empty results as a plain view and loads their icons. Null or empty results
        /// show an empty list with the not-found message and leave IsPlainView unchanged.
        /// </summary>
        private void HandleSearchResults(IEnumerable<BacklogItemUiModel> searchResults)
        {
            var backlogItems = searchResults?.ToList() ?? new List<BacklogItemUiModel>();

            if (backlogItems.Count > 0)
            {
                IsPlainView = true;
                BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(backlogItems);

                BacklogItems.Select(backlogItem => backlogItem.ParentWorkItem).LoadWorkItemIcons(_workItemsDataManager);
            }
            else
            {
                EmptyListMessage = BaseStringResources.WorkItemsSearchNotFound;
                BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>();
            }
        }

        /// <summary>
        /// Marks each given item as folded. It changes only the items, so rows inserted under them
        /// disappear only when the bound list is rebuilt.
        /// </summary>
        private void FetchExpandState(IEnumerable<BacklogItemUiModel> backlogItems)
        {
            foreach (var backlogItem in backlogItems)
            {
                backlogItem.Unfolded = false;
            }
        }

        /// <summary>
        /// Returns to the full loaded list with folded rows and makes it the filtered list again,
        /// so term searches cover every loaded item.
        /// </summary>
        private void ResetFilter()
        {
            FetchExpandState(_inputBacklogItems);
            BacklogItems = new ObservableRangeCollection<BacklogItemUiModel>(_inputBacklogItems);
            _filteredBacklogs = new ObservableRangeCollection<BacklogItemUiModel>(_inputBacklogItems);
            IsPlainView = false;
        }

        /// <summary>
        /// Matches the title and type key case-insensitively and the id as a plain substring.
        /// Example: the term "12" matches id 1234, and "bug" matches the title "Login Bug".
        /// </summary>
        private bool TermSearchPredicate(WorkItemUiModel workItem, string term)
        {
            if (workItem == null)
            {
                return false;
            }

            if (!workItem.Title.Value.ToLower().Contains(term.ToLower())
                && !workItem.Id.ToString().Contains(term)
                && !workItem.TypeModel.Type.WorkItemTypeToKey().ToLower()
                    .Contains(term.ToLower()))
            {
                return false;
            }
            return true;
        }

        private bool AssigneeSearchPredicate(WorkItemUiModel workItem)
        {
            if (workItem == null)
            {
                return false;
            }

            // The Unassigned display name selects items with no assignee; any other display name
            // must match exactly.
            if (FilterModel.Assignee?.DisplayName == BaseStringResources.Unassigned)
            {
                return workItem.AssignedTo == null;
            }

            return workItem.AssignedTo?.DisplayName == FilterModel.Assignee?.DisplayName;
        }

        /// <summary>
        /// Example: the path Project\Release 1\Sprint 3 matches the iteration Sprint 3.
        /// </summary>
        private bool IterationsSearchPredicate(WorkItemUiModel workItem)
        {
            if (workItem == null)
            {
                return false;
            }

            // The filter holds the iteration's name, the last part of the item's iteration path.
            return workItem.IterationPath?.Split('\\').Last() == FilterModel.Iteration;
        }

        private bool TypeSearchPredicate(WorkItemUiModel workItem)
        {
            if (workItem == null)
            {
                return false;
            }

            // Compares types for exact equality with the filter's type.
            return workItem.TypeModel.Type == FilterModel.Type;
        }


        /// <summary>
        /// Detaches the reload handler so that ReloadDataEvent raised while away does not reload
        /// this page.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            ReloadDataEvent -= RefreshPageData;
        }

        #endregion
    }
}
