/*
 * Loads a team's iterations, picks the current sprint and shows its work items as expandable
 * parent rows, with a filter popup and a text search on top. Three lists share state:
 * _inputBacklogs holds the last full load, _filteredBacklogs holds the current filter result, and
 * Backlogs is what the view binds to. Backlogs is replaced on each load, filter, search or cleared
 * search. OnNavigatedTo drives everything: it reloads when no iteration is chosen, applies a
 * filter handed back by the popup, then wires the throttled search on Term. Search and filter
 * results are flat rows; clearing the search term restores the filtered or full list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.ViewModels.Popups;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using LantaTix.Core.Resources;
using WorkItemExpandParameterEnum = LantaTix.Base.Models.ApiModels.Enums.WorkItemExpandParameterEnum;

namespace LantaTix.Core.ViewModels.Iterations
{
    public class SprintBacklogsPageViewModel : BaseMasterDetailViewModel
    {
        private readonly IIterationsDataManager _iterationsDataManager;
        private readonly IWorkItemsDataManager _workItemsDataManager;
        /// <summary>
        /// Starts as an empty string, so Term reads empty before any typing; setting Term pushes
        /// into this stream instead of raising a property change.
        /// </summary>
        private readonly BehaviorSubject<string> _term = new BehaviorSubject<string>(string.Empty);
        private IDisposable _termSubscription;

        /// <summary>
        /// Full result of the last reload; filtering and the popup's assignee and type lists are
        /// built from it.
        /// </summary>
        private ObservableCollection<WorkItemRelationUiModel> _inputBacklogs;
        private IterationFilterUiModel _filterModel;
        /// <summary>
        /// Rows a text search runs over; it matches _inputBacklogs until a filter narrows it, so a
        /// search stays inside the active filter.
        /// </summary>
        private ObservableCollection<WorkItemRelationUiModel> _filteredBacklogs;

        private IterationUiModel _currentIteration;
        private ObservableCollection<IterationUiModel> _iterations;
        private ObservableRangeCollection<WorkItemRelationUiModel> _backlogs;

        private bool _isSearching;
        /// <summary>
        /// Becomes true once a text search has put flat results in Backlogs; a cleared term uses it
        /// to decide whether anything needs restoring.
        /// </summary>
        private bool _isPlainView;
        private string _emptyListMessage;

        public IterationUiModel CurrentIteration
        {
            get => _currentIteration;
            set => SetProperty(ref _currentIteration, value);
        }

        public ObservableCollection<IterationUiModel> Iterations
        {
            get => _iterations;
            set => SetProperty(ref _iterations, value);
        }

        public ObservableRangeCollection<WorkItemRelationUiModel> Backlogs 
        { 
            get => _backlogs; 
            set => SetProperty(ref _backlogs, value); 
        }

        public string Term
        {
            get => _term.Value;
            set => _term.OnNext(value);
        }

        public bool IsSearching
        {
            get => _isSearching;
            set => SetProperty(ref _isSearching, value);
        }

        public bool IsPlainView
        {
            get => _isPlainView;
            set => SetProperty(ref _isPlainView, value);
        }

        public string EmptyListMessage
        {
            get => _emptyListMessage;
            set => SetProperty(ref _emptyListMessage, value);
        }
        public ICommand ShowOrHideChildrenCommand { get; }
        public ICommand FilterCommand { get; }
        public ICommand BacklogItemSelectedCommand { get; }

        public SprintBacklogsPageViewModel(INavigationService navigationService, IProjectsDataManager projectsDataManager,
            IIterationsDataManager iterationsDataManager, IWorkItemsDataManager workItemsDataManager, IEventAggregator eventAggregator)
            : base(navigationService, projectsDataManager, eventAggregator)
        {
            _iterationsDataManager = iterationsDataManager;
            _workItemsDataManager = workItemsDataManager;
            // Placeholder shown until ReloadBacklogs finds a real iteration.
            CurrentIteration = new IterationUiModel { Name = "No name" };

            ShowOrHideChildrenCommand = new SerialCommand<WorkItemRelationUiModel>(ShowOrHideChildren);
            FilterCommand = new SerialCommand(OpenFilter);
            BacklogItemSelectedCommand = new SerialCommand<WorkItemRelationUiModel>(BacklogItemSelected);

            Iterations = new ObservableCollection<IterationUiModel>();
            _inputBacklogs = new ObservableCollection<WorkItemRelationUiModel>();
            _filteredBacklogs = new ObservableCollection<WorkItemRelationUiModel>();
            Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>();
            // No iteration is set here, so the first OnNavigatedTo always triggers a reload.
            _filterModel = new IterationFilterUiModel { Type = WorkItemType.All };
            EmptyListMessage = BaseStringResources.NoWorkScheduledMessage;
        }

        /// <summary>
        /// async void gives callers no way to observe failures, so every exception is caught below
        /// and reported through HandleError.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                if (string.IsNullOrEmpty(_filterModel.Iteration?.Id))
                    await ReloadBacklogs();

                // The filter popup returns its edited filter through this navigation parameter.
                if (parameters.TryGetValue<IterationFilterUiModel>(ConstantHelper.FilterModelNavigationConstant, out var filter))
                    await ApplyFilters(filter);

                // Searches run 300 ms after typing stops, so a burst of keystrokes gives one
                // search with the last term, on the UI thread that the lists are bound on. The
                // subscription of an earlier visit is replaced, so each term is searched once.
                _termSubscription?.Dispose();
                _termSubscription = _term.Throttle(TimeSpan.FromMilliseconds(300))
                    .ObserveOn(SynchronizationContext.Current)
                    .Subscribe(async term => await ExecuteTermSearch(term));

                // A reload drops the filter and empties Iterations, so ReloadBacklogs fetches the
                // iteration list again and re-picks the current sprint; it is skipped while a load
                // is running.
                ReloadDataEvent = async (sender, eventArgs) =>
                {
                    if (!IsLoading)
                    {
                        _filterModel = new IterationFilterUiModel { Type = WorkItemType.All };
                        Iterations = new ObservableCollection<IterationUiModel>();
                        await ReloadBacklogs();
                    }
                };
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        /// <summary>
        /// A non-empty term flattens matches into Backlogs. An empty term only acts after such a
        /// search: it collapses the stored rows, because their child rows are no longer in the
        /// list, then restores either the filtered or the full list.
        /// </summary>
        private async Task ExecuteTermSearch(string term)
        {
            if (string.IsNullOrEmpty(term))
            {
                if (IsPlainView)
                {
                    FetchExpandState(_inputBacklogs);

                    // && binds tighter than ||, so the type only counts when it is neither All nor
                    // Unknown; any iteration id or assignee field also selects the filtered list.
                    if (!string.IsNullOrEmpty(_filterModel.Iteration?.Id) || !string.IsNullOrEmpty(_filterModel.Assignee?.Id)
                        || !string.IsNullOrEmpty(_filterModel.Assignee?.DisplayName) || _filterModel.Type != WorkItemType.All
                        && _filterModel.Type != WorkItemType.Unknown)
                    {
                        Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>(_filteredBacklogs);
                    }
                    else
                    {
                        Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>(_inputBacklogs);
                        IsPlainView = false;
                    }
                }
                return;
            }

            IsSearching = true;
            var searchResults = await FetchSearchResults(_filteredBacklogs, term, SearchPredicate);
            IsSearching = false;

            HandleSearchResults(searchResults);
            IsPlainView = true;
        }

        /// <summary>
        /// Iterations are fetched only while the Iterations list is null or empty. If the filter
        /// has no iteration, the one with status Current is chosen; when none is current,
        /// FirstOrDefault gives null, no work items are fetched and Backlogs stays empty.
        /// </summary>
        private async Task ReloadBacklogs()
        {
            try
            {
                IsLoading = true;
                Backlogs?.Clear();

                if (!(Iterations?.Count() > 0))
                {
                    var currentIterations = (await _iterationsDataManager.GetIterations(Settings.CurrentOrganization.OrganizationName,
                        Settings.CurrentProject.Name,
                        Settings.CurrentProject.ProjectDetails.DefaultTeamId)).Data.ToList();

                    if (currentIterations.Any())
                    {
                        Iterations = new ObservableCollection<IterationUiModel>(currentIterations);
                        if (_filterModel.Iteration == null)
                        {
                            _filterModel.Iteration = currentIterations.FirstOrDefault(iteration => iteration.SprintStatus == SprintStatusEnum.Current);
                            CurrentIteration = _filterModel.Iteration;
                        }
                    }
                }

                if (_filterModel.Iteration != null)
                {
                    var response = await _iterationsDataManager.GetIterationWorkItems(Settings.CurrentOrganization.OrganizationName,
                        Settings.CurrentProject.Name,
                        Settings.CurrentProject.ProjectDetails.DefaultTeamId,
                        _filterModel.Iteration.Id,
                        new WorkItemRevisionsFilterOptions { Expand = WorkItemExpandParameterEnum.All });

                    // A null response yields an empty list. All three lists then hold the same row
                    // objects, so Unfolded changes show up in each of them.
                    Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>(response?.Data ?? new List<WorkItemRelationUiModel>());
                    _inputBacklogs = new ObservableCollection<WorkItemRelationUiModel>(Backlogs);
                    _filteredBacklogs = new ObservableCollection<WorkItemRelationUiModel>(Backlogs);
                    CurrentIteration = _filterModel.Iteration;
                }

                IsLoading = false;

                // A parent with Id -1 groups items without a parent; only the first such row gets
                // the unparented icon. Rows with this id are also skipped by search and selection.
                var firstItemParent = Backlogs.FirstOrDefault(item => item.Parent.Id == -1);
                if (firstItemParent != null)
                    firstItemParent.Parent.IconSource = "ic_unparented.svg";
                Backlogs.Select(item => item.Parent).LoadWorkItemIcons(_workItemsDataManager);
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        /// <summary>
        /// Rows whose Unfolded is false are expanded; any other row is collapsed.
        /// </summary>
        private void ShowOrHideChildren(WorkItemRelationUiModel selectedBacklogItem)
        {
            if (selectedBacklogItem == null)
                return;

            if (selectedBacklogItem.Unfolded == false)
            {
                ExpandSection(Backlogs, selectedBacklogItem);
            }
            else
            {
                CollapseSection(Backlogs, selectedBacklogItem);
            }
        }

        /// <summary>
        /// Children are inserted directly after the parent in their own order, each wrapped as a
        /// level-1 row. For example, a parent at index 2 with three children puts them at 3, 4 and
        /// 5. Unfolded is set even without children, so the next tap collapses and removes nothing.
        /// </summary>
        private void ExpandSection(ObservableRangeCollection<WorkItemRelationUiModel> targetList, WorkItemRelationUiModel parentItem)
        {
            parentItem.Unfolded = true;

            if (parentItem.Children == null) return;

            parentItem.Children.LoadWorkItemIcons(_workItemsDataManager);

            var currentIndex = targetList.IndexOf(parentItem) + 1;

            foreach (var item in parentItem.Children)
                targetList.Insert(currentIndex++, new WorkItemRelationUiModel { Parent = item, LevelCounter = 1 });
        }

        /// <summary>
        /// Removes the unbroken run of rows right after the parent whose LevelCounter is greater
        /// than the parent's. It stops at the first row at the same or a higher level. Each removed
        /// row is also marked folded.
        /// </summary>
        private void CollapseSection(ObservableRangeCollection<WorkItemRelationUiModel> targetList, WorkItemRelationUiModel parentItem)
        {
            var itemsToRemove = new List<WorkItemRelationUiModel>();
            var index = targetList.IndexOf(parentItem) + 1;

            while (index < targetList?.Count && targetList[index].LevelCounter > parentItem.LevelCounter)
            {
                targetList[index].Unfolded = false;
                itemsToRemove.Add(targetList[index]);

                index++;
            }

            targetList.RemoveRange(itemsToRemove);

            parentItem.Unfolded = false;
        }

        /// <summary>
        /// Runs on a worker thread. Each matching parent and each matching child becomes a new flat
        /// row with no children. A child can match even when its parent does not. A null predicate
        /// or an empty term returns an empty list.
        /// </summary>
        private async Task<IEnumerable<WorkItemRelationUiModel>> FetchSearchResults(IEnumerable<WorkItemRelationUiModel> targetList, string term, Func<WorkItemUiModel, string, bool> predicate)
        {
            if (predicate == null || string.IsNullOrEmpty(term))
                return new List<WorkItemRelationUiModel>();

            return await Task.Run(() =>
            {
                var filteredItems = new List<WorkItemRelationUiModel>();
                var inputBacklog = targetList.ToList();

                if (inputBacklog.Any())
                {
                    foreach (var backlog in inputBacklog)
                    {
                        if (predicate(backlog.Parent, term))
                        {
                            filteredItems.Add(new WorkItemRelationUiModel
                            {
                                Parent = backlog.Parent
                            });
                        }

                        var filteredSubItems = backlog.Children?.Where(child => predicate(child, term))
                            .ToList();
                        if (filteredSubItems?.Count > 0)
                        {
                            filteredItems.AddRange(filteredSubItems
                                .Select(child => new WorkItemRelationUiModel { Parent = child }));
                        }
                    }
                }

                return filteredItems;
            });
        }

        /// <summary>
        /// The filter is cloned, so edits in the popup change nothing here until they come back
        /// through ApplyFilters. Assignee and type choices come from the full, unfiltered load.
        /// </summary>
        private async Task OpenFilter()
        {
            await NavigationService.Navigate<SprintBacklogsFilterPopupViewModel>(new NavigationParameters
            {
                {ConstantHelper.FilterModelNavigationConstant, _filterModel.Clone()},
                {ConstantHelper.IterationsLisNavigationConstant, _iterations},
                {ConstantHelper.AvailableAssigneesListNavigationConstant, _iterationsDataManager.GetAvailableAssignees(_inputBacklogs)},
                {ConstantHelper.WorkItemTypesNavigationConstant, _iterationsDataManager.GetAvailableWorkItemTypes(_inputBacklogs)}
            });
        }

        /// <summary>
        /// An empty or null result switches the empty-list message to the not-found text and shows
        /// an empty list.
        /// </summary>
        private void HandleSearchResults(IEnumerable<WorkItemRelationUiModel> searchResults)
        {
            var results = searchResults?.ToList();
            if (results != null && results.Count > 0)
            {
                Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>(results);
                Backlogs.Select(backlogItem => backlogItem.Parent).LoadWorkItemIcons(_workItemsDataManager);
            }
            else
            {
                EmptyListMessage = BaseStringResources.WorkItemsSearchNotFound;
                Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>();
            }
        }

        /// <summary>
        /// Id -1 marks the unparented group row, which has no work item to open.
        /// </summary>
        private async Task BacklogItemSelected(WorkItemRelationUiModel selectedWorkItem)
        {
            if (selectedWorkItem.Parent.Id != -1)
            {
                await NavigationService.Navigate<NewWorkItemPageViewModel>(new NavigationParameters()
                {
                    {ConstantHelper.WorkItemUiModel, selectedWorkItem.Parent}
                });
            }
        }

        /// <summary>
        /// The reload for a changed iteration runs before _filterModel is replaced, using the old
        /// model with only the iteration swapped. Assignee and type predicates are then combined,
        /// and a row must pass all of them.
        /// </summary>
        private async Task ApplyFilters(IterationFilterUiModel newFilter)
        {
            if (newFilter == null)
                return;

            if (newFilter.Iteration?.Id != _filterModel.Iteration?.Id)
            {
                _filterModel.Iteration = newFilter.Iteration;
                await ReloadBacklogs();
            }
            _filterModel = newFilter;

            var predicates = new List<Func<WorkItemUiModel, bool>>();
            if (!string.IsNullOrEmpty(newFilter.Assignee?.Id) || !string.IsNullOrEmpty(newFilter.Assignee?.DisplayName))
                predicates.Add(AssigneeSearchPredicate);
            // Unknown is not All, so it also adds the type predicate.
            if (newFilter.Type != WorkItemType.All)
                predicates.Add(TypeSearchPredicate);

            await FilterWorkItems(predicates.ToArray());
        }

        /// <summary>
        /// With no predicates, the full list is restored instead.
        /// </summary>
        private async Task FilterWorkItems(params Func<WorkItemUiModel, bool>[] predicates)
        {
            if (predicates?.Count() > 0)
            {
                Backlogs.Clear();
                IsLoading = true;

                // " " only gets past the empty-term guard in FetchSearchResults; the combined
                // predicate ignores the term.
                var filteredBacklogs = await FetchSearchResults(_inputBacklogs, " ",
                    (workItem, term) => predicates.All(predicate => predicate(workItem)));
                
                IsLoading = false;

                HandleSearchResults(filteredBacklogs);
                // Later text searches run over these rows, so they stay inside the filter.
                _filteredBacklogs = new ObservableRangeCollection<WorkItemRelationUiModel>(Backlogs);
            }
            else
                ResetFilter();
        }

        /// <summary>
        /// Collapses every stored row first, because the restored list holds only top-level rows.
        /// </summary>
        private void ResetFilter()
        {
            FetchExpandState(_inputBacklogs);

            Backlogs = new ObservableRangeCollection<WorkItemRelationUiModel>(_inputBacklogs);
            _filteredBacklogs = new ObservableCollection<WorkItemRelationUiModel>(_inputBacklogs);
            IsPlainView = false;
        }

        /// <summary>
        /// Sets Unfolded to false on every given row, matching a list with no child rows inserted.
        /// </summary>
        private void FetchExpandState(IEnumerable<WorkItemRelationUiModel> backlogItems)
        {
            foreach(var item in backlogItems)
                item.Unfolded = false;
        }

        /// <summary>
        /// Title and type key match case-insensitively as substrings, and the id matches as digits,
        /// so the term "12" matches id 4123. Rows with Id -1 never match.
        /// </summary>
        private bool SearchPredicate(WorkItemUiModel workItem, string term)
            => workItem.Id != -1
               && (workItem.Title.Value.ToLower().Contains(term.ToLower()) 
               || workItem.Id.ToString().Contains(term) 
               || Core.Mappers.EnumsMapper.WorkItemTypeToKey(workItem.TypeModel.Type).ToLower().Contains(term.ToLower()));

        private bool TypeSearchPredicate(WorkItemUiModel workItem)
            => workItem?.TypeModel != null && workItem.TypeModel.Type == _filterModel.Type; 
        
        /// <summary>
        /// A filter assignee named like the Unassigned resource matches items with no assignee.
        /// Otherwise display names must be equal.
        /// </summary>
        private bool AssigneeSearchPredicate(WorkItemUiModel workItem)
        {
            if (workItem == null)
                return false;
            if (_filterModel.Assignee?.DisplayName == BaseStringResources.Unassigned)
                return workItem.AssignedTo == null;
            return workItem.AssignedTo?.DisplayName == _filterModel.Assignee?.DisplayName;
        }
    }
}
