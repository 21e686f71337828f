using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.ViewModels.Popups;
using Prism.Events;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Work_Items
{
    /// <summary>
    /// Work items of the current project, searched, filtered and sorted by the server and paged in
    /// 20 at a time as the list scrolls.
    /// </summary>
    public class WorkItemsViewModel : BaseMasterDetailViewModel
    {
        private const int PageSize = 20;

        private readonly IWorkItemsDataManager _workItemsDataManager;

        private WorkItemFilterOptionsModel _filterModel = new WorkItemFilterOptionsModel { SortByOption = SortByOptions.Id };
        private ObservableRangeCollection<WorkItemUiModel> _filteredWorkItems = new ObservableRangeCollection<WorkItemUiModel>();
        private string _term;
        private bool _isRefreshing;
        private int _itemTreshold = -1;

        #region Public properties

        public ObservableRangeCollection<WorkItemUiModel> FilteredWorkItems
        {
            get => _filteredWorkItems;
            set => SetProperty(ref _filteredWorkItems, value);
        }

        public string Term
        {
            get => _term;
            set => SetProperty(ref _term, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        /// <summary>
        /// Items left before the end of the list when the next page is asked for; -1 once the last
        /// page has come.
        /// </summary>
        public int ItemTreshold
        {
            get => _itemTreshold;
            set => SetProperty(ref _itemTreshold, value);
        }

        public ICommand SearchWorkItemsCommand { get; }
        public ICommand ReloadDataCommand { get; }
        public ICommand LoadMoreWorkItemsCommand { get; }
        public ICommand FilterCommand { get; }
        public ICommand NavigateToNewWorkItemCommand { get; }
        public ICommand WorkItemSelectedCommand { get; }

        #endregion

        public WorkItemsViewModel(INavigationService navigationService, IProjectsDataManager projectsDataManager,
                                  IWorkItemsDataManager workItemsDataManager, IEventAggregator eventAggregator)
            : base(navigationService, projectsDataManager, eventAggregator)
        {
            _workItemsDataManager = workItemsDataManager;

            SearchWorkItemsCommand = new SerialCommand(() => LoadWorkItems(true));
            ReloadDataCommand = new SerialCommand(async () =>
            {
                IsRefreshing = true;
                await LoadWorkItems(true);
                IsRefreshing = false;
            });
            LoadMoreWorkItemsCommand = new SerialCommand(() => LoadWorkItems(false));
            FilterCommand = new SerialCommand(OpenFilter);
            NavigateToNewWorkItemCommand = new SerialCommand(async () =>
                await NavigationService.Navigate<SelectWorkItemTypePopupViewModel>(new NavigationParameters
                {
                    { "ObservableCollection", CurrentProject.ProjectDetails.SupportedWorkItemsTypesModels }
                }));
            // A copy goes to the page, so edits that are not saved stay out of this list.
            WorkItemSelectedCommand = new SerialCommand<WorkItemUiModel>(async workItem =>
                await NavigationService.Navigate<NewWorkItemPageViewModel>(new NavigationParameters
                {
                    { ConstantHelper.WorkItemUiModel, workItem.Clone() }
                }));
        }

        #region Overriden methods

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                // The filter popup returns the edited model; the list restarts with it. The list
                // also restarts on every return, so items saved on the work item page show as
                // saved; while the project details load, ReloadDataEvent does it afterwards.
                if (parameters.TryGetValue("WorkItemFilterOptionsModel", out WorkItemFilterOptionsModel filterModel) && filterModel != null)
                    _filterModel = filterModel;

                await LoadWorkItems(true);

                ReloadDataEvent += RefreshPageData;
            }
            catch (Exception e)
            {
                HandleError(e, e.Message);
            }
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            ReloadDataEvent -= RefreshPageData;
        }

        #endregion

        #region Private methods

        private async void RefreshPageData(object o, EventArgs e)
        {
            await LoadWorkItems(true);
        }

        /// <summary>
        /// Asks for the first page (replacing the list) or the next one (appended). Skipped while
        /// another load runs.
        /// </summary>
        private async Task LoadWorkItems(bool fromStart)
        {
            try
            {
                if (IsLoading)
                    return;

                var response = await MakeRequest(_workItemsDataManager.GetBatchOfWorkItems(Settings.CurrentOrganization?.OrganizationName,
                    Settings.CurrentProject?.Name,
                    new SearchOptionsModel
                    {
                        SearchText = Term,
                        SortBy = _filterModel.SortByOption,
                        SortById = _filterModel.SortById,
                        FilterByState = _filterModel.WorkItemState,
                        ShowCompletedWorkItems = _filterModel.ShowCompletedWorkItems,
                        Skip = fromStart ? 0 : FilteredWorkItems.Count,
                        Top = PageSize
                    }));

                var workItems = response.Data ?? new List<WorkItemUiModel>();
                workItems.LoadWorkItemIcons(_workItemsDataManager);

                if (fromStart)
                    FilteredWorkItems = new ObservableRangeCollection<WorkItemUiModel>(workItems);
                else
                    FilteredWorkItems.AddRange(workItems);

                // A short page is the last one, so the list stops asking for more.
                ItemTreshold = workItems.Count < PageSize ? -1 : PageSize / 4;
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// The popup edits a copy, so closing it without applying leaves this filter unchanged.
        /// </summary>
        private async Task OpenFilter()
        {
            await NavigationService.Navigate<WorkItemsFilterPopupViewModel>(new NavigationParameters
            {
                {
                    "WorkItemFilterOptionsModel", new WorkItemFilterOptionsModel
                    {
                        ShowCompletedWorkItems = _filterModel.ShowCompletedWorkItems,
                        WorkItemState = _filterModel.WorkItemState,
                        SortById = _filterModel.SortById,
                        SortByOption = _filterModel.SortByOption
                    }
                }
            });
        }

        #endregion
    }
}
