/*
 * Searches work items in the current organization and project as the user types, and hands the
 * chosen item back to the previous page. Each Term change is pushed into a BehaviorSubject.
 * InitializeAsync subscribes to it through a throttle and replaces SearchResults with the first
 * page of 20 results for the latest term. LoadMoreWorkItemsCommand appends the next page of 20 to
 * that same list, using its current count as the skip, while IsItemsFetching lets only one page
 * request run at a time. Icons for loaded items are requested in the background and written onto
 * each item as they arrive.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Helpers;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class SearchWorkItemPopupViewModel : BaseViewModel
    {
        private readonly IWorkItemsDataManager _workItemsDataManager;
        /// <summary>
        /// A BehaviorSubject replays its current value to each new subscriber. Subscribing in
        /// InitializeAsync therefore also runs a search for the empty string 300 ms later, before
        /// anything is typed.
        /// </summary>
        private readonly BehaviorSubject<string> _term = new BehaviorSubject<string>(string.Empty);

        private bool _isSearching;
        private ObservableRangeCollection<WorkItemUiModel> _searchResults;
        private bool _isItemsFetching;

        /// <summary>
        /// The setter only pushes the value into the subject and raises no property change of its
        /// own. The getter returns the subject's latest value, so Term reads back what was last set
        /// even before any search has run.
        /// </summary>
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

        public ObservableRangeCollection<WorkItemUiModel> SearchResults
        {
            get => _searchResults;
            set => SetProperty(ref _searchResults, value);
        }

        public bool IsItemsFetching
        {
            get => _isItemsFetching;
            set => SetProperty(ref _isItemsFetching, value);
        }

        public ICommand WorkItemSelectedCommand { get; }
        public ICommand LoadMoreWorkItemsCommand { get; }

        public SearchWorkItemPopupViewModel(INavigationService navigationService,
                                            IWorkItemsDataManager workItemsDataManager) : base(navigationService)
        {
            _workItemsDataManager = workItemsDataManager;

            WorkItemSelectedCommand = new SerialCommand<WorkItemUiModel>(WorkItemSelected);
            LoadMoreWorkItemsCommand = new SerialCommand(LoadMoreWorkItems);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // This catch covers only setting up the subscription; the async handler runs later,
            // outside this try.
            try
            {
                await base.InitializeAsync(parameters);

                // Throttle waits for 300 ms of quiet, so typing "abc" quickly sends one request
                // for "abc" rather than three; the results are handled on the UI thread.
                _term.Throttle(TimeSpan.FromMilliseconds(300))
                     .ObserveOn(SynchronizationContext.Current)
                     .Subscribe(async term =>
                     {
                         // IsSearching stays true across quick term changes. Only a handler whose
                         // term still matches Term clears it, so a dropped stale answer leaves the
                         // indicator on for the newer search.
                         if (!IsSearching)
                         {
                             IsSearching = true;
                         }

                         // The organization and project names are null when nothing is selected in
                         // Settings. Skip 0 with Top 20 asks for the first page of 20 items,
                         // sorted descending.
                         var workItemsResponse = await MakeRequest(_workItemsDataManager.GetBatchOfWorkItems(Settings.CurrentOrganization?.OrganizationName,
                                                                                                             Settings.CurrentProject?.Name,
                                                                                                             new SearchOptionsModel
                                                                                                             {
                                                                                                                 SearchText = term,
                                                                                                                 SortBy = SortByOptions.Descending,
                                                                                                                 Skip = 0,
                                                                                                                 Top = 20
                                                                                                             }));

                         // The answer for a term that has since changed is dropped; the search for
                         // the newer term fills the list.
                         if (term != Term)
                         {
                             return;
                         }

                         if (workItemsResponse.Data != null)
                         {
                             LoadWorkItemIcons(workItemsResponse.Data);
                             SearchResults = new ObservableRangeCollection<WorkItemUiModel>(workItemsResponse.Data);
                         }
                         else
                         {
                             // A missing Data still yields an empty collection rather than null,
                             // so LoadMoreWorkItems can read its Count afterwards.
                             SearchResults = new ObservableRangeCollection<WorkItemUiModel>();
                         }

                         IsSearching = false;
                     });
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// Null selections are ignored. Otherwise the popup goes back and hands the item over under
        /// ConstantHelper.SearchedWorkItemNavigationParameter.
        /// </summary>
        private async void WorkItemSelected(WorkItemUiModel selectedWorkItem)
        {
            if (selectedWorkItem is null)
            {
                return;
            }

            await NavigationService.GoBackAsync(new NavigationParameters { { ConstantHelper.SearchedWorkItemNavigationParameter, selectedWorkItem } });
        }

        private async void LoadMoreWorkItems()
        {
            try
            {
                // A request for more while a page is still in flight is ignored. The flag is
                // cleared both after a completed page and in the catch.
                if (IsItemsFetching)
                {
                    return;
                }

                IsItemsFetching = true;
                // The list is captured before the await so that, once the response arrives, it can
                // be compared with SearchResults.
                var searchResults = SearchResults;
                // Skip is the number of items already shown. For example, with 20 results listed,
                // this asks for items 20 to 39 of the current Term.
                var workItemsResponse = await _workItemsDataManager.GetBatchOfWorkItems(Settings.CurrentOrganization?.OrganizationName,
                                                                                        Settings.CurrentProject?.Name,
                                                                                        new SearchOptionsModel
                                                                                        {
                                                                                            SearchText = Term,
                                                                                            SortBy = SortByOptions.Descending,
                                                                                            Skip = searchResults.Count,
                                                                                            Top = 20
                                                                                        });

                System.Collections.Generic.List<WorkItemUiModel> workItems;
                if (workItemsResponse.Data != null)
                {
                    LoadWorkItemIcons(workItemsResponse.Data);
                    workItems = new System.Collections.Generic.List<WorkItemUiModel>(workItemsResponse.Data);
                }
                else
                {
                    workItems = new System.Collections.Generic.List<WorkItemUiModel>();
                }

                // If SearchResults is still null, for example before the first search completes,
                // reading its Count above throws and the catch resets the flags. A page for a list
                // that a newer search has replaced is dropped.
                if (searchResults == SearchResults)
                    searchResults.AddRange(workItems, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                IsItemsFetching = false;
            }
            catch (Exception e)
            {
                IsLoading = false;
                IsItemsFetching = false;
                HandleError(e, e.Message);
            }
        }

        private void LoadWorkItemIcons(System.Collections.Generic.IEnumerable<WorkItemUiModel> workItems)
        {
            try
            {
                // Task.Run starts all icon fetches at once through Task.WhenAll without awaiting
                // them, so failures inside the started task do not reach this catch.
                Task.Run(async () => await Task.WhenAll(
                    workItems.Select(async workItem =>
                    {
                        // Each icon is looked up by the item type's icon name and its colour as a
                        // hex string, and the result is stored on that same item.
                        var iconResponse = await _workItemsDataManager.GetIconSource(workItem.TypeModel.IconName, workItem.TypeModel.Color.GetHexString());
                        workItem.IconSource = iconResponse.Data;
                    })));
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }
    }
}
