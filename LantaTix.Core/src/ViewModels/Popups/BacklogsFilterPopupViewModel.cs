/*
 * Sets up the backlog filter popup. On navigation it reads the incoming filter model and backlog
 * items, asks the backlogs data manager which assignees and work item types occur in those items,
 * and builds an iteration list from the project's iterations that backlog items use. After setup,
 * a clone of the filter is kept in InitialFilterModel, and Apply compares against it. ReloadFields
 * fetches backlog items again for the current category and resets the iteration, assignee and type
 * to the first entries. GetAvailableIterationsAsync must be called with firstCall true before any
 * call with false, because only that first call fills CurrentProjectAllIterations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Exceptions;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.ViewModels.Popups.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class BacklogsFilterPopupViewModel : BaseBacklogsFilterViewModel
    {
        private readonly IBacklogsDataManager _backlogsDataManager;
        private readonly IIterationsDataManager _iterationsDataManager;

        public BacklogsFilterPopupViewModel(INavigationService navigationService,
                                            IBacklogsDataManager backlogsDataManager,
                                            IIterationsDataManager iterationsDataManager) : base(navigationService)
        {
            // IsLoading stays true until OnNavigatedTo has finished building every list.
            IsLoading = true;

            _backlogsDataManager = backlogsDataManager;
            _iterationsDataManager = iterationsDataManager;
        }

        /// <summary>
        /// This is async void, so the navigation caller does not wait for it. Every failure is
        /// caught here and passed to HandleError.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                BacklogCategories = ProjectDetails.SupportedBacklogCategories;

                // The assignee id and name are captured from the incoming filter before
                // FilterModel is replaced. They are used at the end to pick the matching entry
                // from the rebuilt Assignees. A filter with no assignee leaves both null.
                string initAssigneeId = string.Empty,
                       initAssigneeDisplayName = string.Empty;

                if (parameters.TryGetValue(ConstantHelper.FilterModelNavigationConstant, out BoardFilterOptionsModel filterModel))
                {
                    initAssigneeId = filterModel.Assignee?.Id;
                    initAssigneeDisplayName = filterModel.Assignee?.DisplayName;
                    FilterModel = filterModel;
                }

                // Assignees and types are set up from the backlog items passed under this key.
                // Without those items, both lists stay as they were.
                if (parameters.TryGetValue("ObservableRangeCollection", out ObservableRangeCollection<BacklogItemUiModel> inputBacklogItems))
                {
                    IEnumerable<TeamMemberModel> availableAssigness = await _backlogsDataManager.GetAvailableUsers(inputBacklogItems, Settings.CurrentOrganization.OrganizationName);

                    SetupAssignees(availableAssigness);

                    IEnumerable<WorkItemType> availableTypes = await _backlogsDataManager.GetAvailableTypes(inputBacklogItems, Settings.CurrentOrganization.OrganizationName);

                    SetupWorkItemTypes(availableTypes);

                    var selectedType = filterModel.Type;
                    // If the incoming type is in the list, the search returns it. Any result other
                    // than None is kept and its property refreshed. Otherwise the first listed
                    // type is used, and an empty list throws into the catch.
                    if (WorkItemTypes != null)
                    {
                        var selectedAvailableItem = WorkItemTypes.FirstOrDefault(type
                            => type == selectedType);

                        if (selectedAvailableItem != WorkItemType.None)
                        {
                            FilterModel.Type = selectedAvailableItem;
                            FilterModel.RefreshTypeProperty();
                        }
                        else
                        {
                            FilterModel.Type = WorkItemTypes[0];
                        }
                    }
                    else
                    {
                        FilterModel.Type = WorkItemType.None;
                    }
                }

                // The iteration is saved before Iterations is replaced and written back
                // afterwards, so the selection carried in by the filter survives the rebuild.
                var oldIteration = FilterModel.Iteration;

                var availableIterations = await GetAvailableIterationsAsync(true);

                // Index 0 is always a blank entry. A filter with no iteration falls back to it
                // below.
                Iterations = new ObservableRangeCollection<string>
                {
                    string.Empty
                };

                if (availableIterations.Count() > 0)
                {
                    Iterations.AddRange(availableIterations, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                }

                FilterModel.Iteration = oldIteration;
                if (string.IsNullOrWhiteSpace(FilterModel.Iteration))
                {
                    FilterModel.Iteration = Iterations.FirstOrDefault();
                }

                // A blank incoming assignee name selects the first assignee. Otherwise the entry
                // with the same Id is chosen, or null if no entry has that Id.
                if (string.IsNullOrWhiteSpace(initAssigneeDisplayName))
                {
                    FilterModel.Assignee = null;
                    FilterModel.Assignee = Assignees[0];
                }
                else
                {
                    FilterModel.Assignee = Assignees.FirstOrDefault(assignee => assignee.Id == initAssigneeId);
                }

                // This snapshot is taken after all defaults are applied. Apply compares against
                // it, so opening and closing without edits counts as no change.
                InitialFilterModel = (BoardFilterOptionsModel)FilterModel.Clone();

                IsLoading = false;
            }
            catch (Exception ex)
            {
                HandleError(ex, ex.Message);
            }
        }

        /// <summary>
        /// Fetches backlog items for the filter's category and wraps each one as a
        /// BacklogItemUiModel. It asks the manager for the iteration paths those items use, then
        /// returns the names of project iterations whose Path is among them, in FinishDate order.
        /// For example, iterations X (no finish date) and Y, with only Y's path in use, give ["Y"].
        /// On an exception, the names collected so far are returned.
        /// </summary>
        private async Task<IEnumerable<string>> GetAvailableIterationsAsync(bool firstCall)
        {
            var iterationsName = new List<string>();

            try
            {
                var backlogs = (await _backlogsDataManager.GetBacklogsItems(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId, FilterModel.BacklogCategory.BacklogCategoryToBacklogCategoryKey()))
                                .Data?.Select(backlogItem => new BacklogItemUiModel
                                {
                                    ParentWorkItem = backlogItem,
                                });

                // Null backlog data returns an empty list before any iterations are fetched, so a
                // first call ending here leaves CurrentProjectAllIterations unset.
                if (backlogs == null)
                {
                    return new List<string>();
                }

                IEnumerable<string> iterationPaths = await _backlogsDataManager.GetAvailableIterations(backlogs, Settings.CurrentOrganization.OrganizationName);

                if (firstCall)
                {
                    var iterations = await _iterationsDataManager.GetIterations(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId);
                    // An iteration with no FinishDate is sorted as DateTime.MinValue, so undated
                    // iterations come before dated ones.
                    CurrentProjectAllIterations = iterations.Data.OrderBy(item => item.FinishDate ?? DateTime.MinValue);
                }

                foreach (var iteration in CurrentProjectAllIterations)
                {
                    if (iterationPaths.Any(item => item == iteration.Path))
                    {
                        iterationsName.Add(iteration.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleError(ex, ex.Message);
            }

            return iterationsName;
        }

        protected async override Task ReloadFields()
        {
            try
            {
                await base.ReloadFields();

                // Returns early when none of the three lists has been built yet.
                if (WorkItemTypes is null && Iterations is null && Assignees is null)
                {
                    return;
                }

                WorkItemTypes = new ObservableCollection<WorkItemType>(FilterModel.BacklogCategory.BacklogCategoryToSupportedWorkItemTypes());

                IsLoading = true;

                // These backlog items are fetched separately from the fetch inside
                // GetAvailableIterationsAsync. Both assignee and type lookups below read them.
                var backlogs = (await _backlogsDataManager.GetBacklogsItems(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId, FilterModel.BacklogCategory.BacklogCategoryToBacklogCategoryKey()))
                                .Data?.Select(backlogItem => new BacklogItemUiModel
                                {
                                    ParentWorkItem = backlogItem,
                                });

                Iterations = new ObservableRangeCollection<string>
                {
                    string.Empty
                };
                Iterations.AddRange(await GetAvailableIterationsAsync(false), System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                // The assignee and type lookups run at the same time on thread-pool threads, so
                // their Setup methods run off the calling thread. An exception from either one
                // surfaces from WhenAll into the catch.
                await System.Threading.Tasks.Task.WhenAll(
                        Task.Run(async () =>
                        {
                            var availableAssigness = await _backlogsDataManager.GetAvailableUsers(backlogs, Settings.CurrentOrganization.OrganizationName);

                            SetupAssignees(availableAssigness);
                        }),
                        Task.Run(async () =>
                        {
                            var availableTypes = await _backlogsDataManager.GetAvailableTypes(backlogs, Settings.CurrentOrganization.OrganizationName);

                            SetupWorkItemTypes(availableTypes);
                        })
                    );

                IsLoading = false;

                // After a reload, the iteration goes back to the blank first entry, and the
                // assignee and type go to their first entries. Nothing selected earlier is kept.
                FilterModel.Iteration = Iterations?.FirstOrDefault();
                FilterModel.Assignee = Assignees?.FirstOrDefault();
                FilterModel.Type = WorkItemTypes.FirstOrDefault();
                FilterModel.RefreshTypeProperty();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        /// <summary>
        /// When nothing has changed, it returns without parameters. Otherwise it returns a clone of
        /// the filter, so the receiver does not share this popup's instance. If InitialFilterModel
        /// is null (setup not finished or failed), it does nothing.
        /// </summary>
        protected async override Task Apply()
        {
            if (InitialFilterModel != null)
            {
                if (InitialFilterModel.Equals(FilterModel))
                {
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add(ConstantHelper.FilterModelNavigationConstant, FilterModel.Clone());

                    await NavigationService.GoBackAsync(parameters);
                }
            }
        }
    }
}
