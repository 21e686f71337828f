/*
 * Sets up the board filter popup. OnNavigatedTo builds the assignee list from project members with
 * two entries placed in front. It takes the filter passed under "BoardFilterOptionsModel" and
 * limits types to those its backlog category supports. It lists the iterations that occur among
 * the board's work items. ReloadFields works out the types again for a new category and rebuilds
 * iterations once they exist. Apply returns the filter itself when it differs from the snapshot,
 * with blank assignee and iteration changed to null.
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
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Popups.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class BoardFilterPopupViewModel : BaseBacklogsFilterViewModel
    {
        private readonly IBoardsDataManager _boardsDataManager;
        private readonly IIterationsDataManager _iterationsDataManager;

        public BoardFilterPopupViewModel(INavigationService navigationService,
                                         IBoardsDataManager boardsDataManager,
                                         IIterationsDataManager iterationsDataManager) : base(navigationService)
        {
            _boardsDataManager = boardsDataManager;
            IsLoading = true;
            _iterationsDataManager = iterationsDataManager;
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                TeamMemberModel unassignedAssignee = new TeamMemberModel()
                {
                    Id = string.Empty,
                    DisplayName = BaseStringResources.Unassigned
                };

                // Each insert goes to index 0, so the final order is: empty member, Unassigned,
                // then the project members. For example, members [A, B] become [empty, Unassigned,
                // A, B].
                Assignees = ProjectDetails.MembersList;
                Assignees.Insert(0, unassignedAssignee);
                Assignees.Insert(0, new TeamMemberModel());

                IEnumerable<string> availableIterations;

                if (parameters.TryGetValue("BoardFilterOptionsModel", out BoardFilterOptionsModel filterModel))
                {
                    BacklogCategories = ProjectDetails.SupportedBacklogCategories;

                    var selectedType = filterModel.Type;

                    FilterModel = filterModel;

                    // Types are limited to those the filter's backlog category supports. An
                    // incoming type outside that set is replaced by the first supported type.
                    WorkItemTypes = new ObservableCollection<WorkItemType>(filterModel.BacklogCategory.BacklogCategoryToSupportedWorkItemTypes());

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

                    // A blank assignee name maps to the empty first entry. Otherwise the member
                    // with the same Id is chosen, or null if none matches.
                    if (string.IsNullOrWhiteSpace(FilterModel.Assignee?.DisplayName))
                    {
                        FilterModel.Assignee = null;
                        FilterModel.Assignee = Assignees[0];
                    }
                    else
                    {
                        FilterModel.Assignee = Assignees.FirstOrDefault(v => v.Id == filterModel.Assignee?.Id);
                    }
                }

                // The iteration is kept across the rebuild of Iterations. A blank or missing value
                // becomes the blank first entry.
                var oldIteration = FilterModel.Iteration;

                availableIterations = await GetAvailableIterationsAsync(true);

                Iterations = new ObservableRangeCollection<string>
                {
                    string.Empty
                };

                Iterations.AddRange(availableIterations, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                FilterModel.Iteration = oldIteration;
                if (string.IsNullOrWhiteSpace(FilterModel.Iteration))
                {
                    FilterModel.Iteration = Iterations.FirstOrDefault();
                }

                // This snapshot holds the filter after all defaults are set. Apply uses it to tell
                // whether anything was edited.
                InitialFilterModel = (BoardFilterOptionsModel)FilterModel.Clone();

                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        protected async override Task ReloadFields()
        {
            try
            {
                await base.ReloadFields();

                WorkItemTypes = new ObservableCollection<WorkItemType>(FilterModel.BacklogCategory.BacklogCategoryToSupportedWorkItemTypes());

                // After a category change, a type that the new category does not support is
                // replaced by the category's first type.
                if (WorkItemTypes.FirstOrDefault(workItemType => workItemType == FilterModel.Type) == WorkItemType.None)
                {
                    FilterModel.Type = WorkItemTypes[0];
                }

                // Iterations are reloaded only if the list has been built once. The result gets
                // the blank entry inserted at index 0, even when it is empty, and is reset to it.
                if (Iterations?.Count > 0)
                {
                    IsLoading = true;

                    var availableIterations = await GetAvailableIterationsAsync(false);

                    Iterations = new ObservableRangeCollection<string>(availableIterations);
                    Iterations.Insert(0, "");
                    FilterModel.Iteration = Iterations.FirstOrDefault();

                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }
        }

        /// <summary>
        /// The blank assignee (such as the empty first entry) and the blank iteration are turned
        /// into null before returning. The same FilterModel instance is passed back, not a copy.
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
                    if (string.IsNullOrWhiteSpace(FilterModel.Assignee?.DisplayName))
                    {
                        FilterModel.Assignee = null;
                    }

                    if (string.IsNullOrWhiteSpace(FilterModel.Iteration))
                    {
                        FilterModel.Iteration = null;
                    }

                    var parameters = new NavigationParameters
                    {
                        { "BoardFilterOptionsModel", FilterModel }
                    };

                    await NavigationService.GoBackAsync(parameters);
                }
            }
        }

        /// <summary>
        /// Loads the board content for the current filter and flattens the work items from every
        /// column. It returns the names of project iterations whose Path equals some work item's
        /// IterationPath, kept in FinishDate order. For example, work items in paths P2 and P3,
        /// with iterations P1, P2 and P3, give the names of P2 and P3. Errors clear IsLoading and
        /// return what was collected.
        /// </summary>
        private async Task<IEnumerable<string>> GetAvailableIterationsAsync(bool firstCall)
        {
            var iterationsName = new List<string>();

            try
            {
                var boardColumns = await _boardsDataManager.GetBoardContent(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId, FilterModel);

                // Null board content is treated as no columns, which gives no names. A first call
                // still loads the project iterations.
                var columns = new ObservableRangeCollection<BoardColumnModel>(boardColumns ?? new List<BoardColumnModel>());

                if (firstCall)
                {
                    var iterations = await _iterationsDataManager.GetIterations(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId);
                    CurrentProjectAllIterations = iterations.Data.OrderBy(item => item.FinishDate ?? DateTime.MinValue);
                }

                // The work items are copied into a list once, so the check for each iteration does
                // not walk the columns again.
                var boardWorkItems = columns.SelectMany(column => column.AllWorkItems).ToList();

                foreach (var iteration in CurrentProjectAllIterations)
                {
                    if (boardWorkItems.Any(item => item.IterationPath == iteration.Path))
                    {
                        iterationsName.Add(iteration.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                HandleError(ex, ex.Message);
            }

            return iterationsName;
        }
    }
}
