/*
 * Lets the user edit a sprint backlog filter by iteration, assignee and work item type, and
 * returns the edited filter to the previous page. OnNavigatedTo receives the current filter and
 * the option lists as navigation parameters. It then re-selects the iteration and assignee by Id
 * from those lists and snapshots the result as InitialFilterModel. When the iteration changes,
 * UpdateFields fetches that iteration's work items and rebuilds the assignee and type lists from
 * them. ApplyFilter compares FilterModel with the snapshot and sends a copy back only if something
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Core.ViewModels.Popups.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class SprintBacklogsFilterPopupViewModel : BaseBacklogsFilterViewModel
    {
        readonly IIterationsDataManager _iterationsDataManager;

        IterationFilterUiModel _initialFilterModel;
        IterationFilterUiModel _filterModel;
        ObservableCollection<IterationUiModel> _iterations;

        public SprintBacklogsFilterPopupViewModel(INavigationService navigationService, IIterationsDataManager iterationsDataManager)
                                                : base(navigationService)
        {
            // Stays true until OnNavigatedTo finishes, on both the success and the error path.
            IsLoading = true;

            this._iterationsDataManager = iterationsDataManager;

            ApplyCommand = new SerialCommand(ApplyFilter);
            IterationChangedCommand = new SerialCommand(UpdateFields);

            FilterModel = new IterationFilterUiModel { Type = WorkItemType.None, };
        }

        #region -- Public properties --

        public IterationFilterUiModel InitialFilterModel
        {
            get => _initialFilterModel;
            set => SetProperty(ref _initialFilterModel, value);
        }

        public IterationFilterUiModel FilterModel
        {
            get => _filterModel;
            set => SetProperty(ref _filterModel, value);
        }

        public ObservableCollection<IterationUiModel> Iterations
        {
            get => _iterations;
            set => SetProperty(ref _iterations, value);
        }

        public ICommand ApplyCommand { get; }
        public ICommand IterationChangedCommand { get; }

        #endregion

        #region -- Overrided methods --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                // These stay empty when no filter model is passed, which sends the assignee
                // selection below to the default entry at index 0.
                var initIterationId = string.Empty;
                var initAssigneeId = string.Empty;
                var initAssigneeDisplayName = string.Empty;

                if (parameters.TryGetValue(ConstantHelper.FilterModelNavigationConstant, out IterationFilterUiModel filterModel))
                {
                    // The Ids are captured first because Iteration and Assignee are reassigned
                    // below to matching instances from the freshly built lists.
                    initIterationId = filterModel.Iteration?.Id;
                    initAssigneeId = filterModel.Assignee?.Id;
                    initAssigneeDisplayName = filterModel.Assignee?.DisplayName;
                    FilterModel = filterModel;
                }

                if (parameters.TryGetValue(ConstantHelper.IterationsLisNavigationConstant, out IEnumerable<IterationUiModel> iterationsList))
                {
                    Iterations = new ObservableCollection<IterationUiModel>(iterationsList);
                    // Matches by Id, so the selected iteration is the instance held in Iterations,
                    // or null if no Id matches.
                    FilterModel.Iteration = Iterations.FirstOrDefault(iteration => iteration.Id == initIterationId);
                }

                if (parameters.TryGetValue(ConstantHelper.AvailableAssigneesListNavigationConstant, out IEnumerable<TeamMemberModel> assigneesList))
                {
                    SetupAssignees(assigneesList);
                }

                if (parameters.TryGetValue(ConstantHelper.WorkItemTypesNavigationConstant, out IEnumerable<WorkItemType> workItemTypes))
                {
                    SetupWorkItemTypes(workItemTypes.ToList());

                    // With the constructor default Type of None, this finds None or nothing, so
                    // the else branch runs and selects AdditionalFilter. SetupWorkItemTypes always
                    // puts AdditionalFilter at index 0.
                    var type = WorkItemTypes.FirstOrDefault(v => v == FilterModel.Type);
                    if (type != WorkItemType.None)
                    {
                        FilterModel.Type = type;
                        FilterModel.RefreshTypeProperty();
                    }
                    else
                    {
                        FilterModel.Type = WorkItemTypes[0];
                    }
                }

                // Assignees must already exist here; otherwise indexing throws and the catch below
                // handles it. Index 0 is the blank member that SetupAssignees inserts.
                if (string.IsNullOrWhiteSpace(initAssigneeDisplayName))
                {
                    FilterModel.Assignee = null;
                    FilterModel.Assignee = Assignees[0];
                }
                else
                {
                    // Matched by Id; this is null when the previous assignee is not in the new
                    // list.
                    FilterModel.Assignee = Assignees.FirstOrDefault(assignee => assignee.Id == initAssigneeId);
                }

                // The snapshot that ApplyFilter compares against. Whether a change is detected
                // depends on IterationFilterUiModel's Equals.
                InitialFilterModel = (IterationFilterUiModel)FilterModel.Clone();

                IsLoading = false;
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }

        #endregion

        #region -- Private helpers --

        async Task ApplyFilter()
        {
            // If either model is null, neither branch runs and the popup stays open.
            if (FilterModel is not null && InitialFilterModel is not null && !FilterModel.Equals(InitialFilterModel))
            {
                var parameters = new NavigationParameters
                    {
                        { ConstantHelper.FilterModelNavigationConstant, FilterModel.Clone() },
                    };

                // Returns a clone rather than FilterModel itself, under the same key the filter
                // arrived with.
                await NavigationService.GoBackAsync(parameters);
            }
            else if (FilterModel is not null && InitialFilterModel is not null && FilterModel.Equals(InitialFilterModel))
            {
                // An unchanged filter closes the popup without parameters.
                await NavigationService.GoBackAsync();
            }
        }

        async Task UpdateFields()
        {
            try
            {
                // Exits only when both lists are missing; if just one exists, the fetch still
                // runs.
                if (Assignees == null && WorkItemTypes == null)
                {
                    return;
                }

                if (FilterModel?.Iteration is null)
                {
                    return;
                }

                var response = await MakeRequest(_iterationsDataManager
                                              .GetIterationWorkItems(Settings.CurrentOrganization.OrganizationName,
                                                                     Settings.CurrentProject.Name,
                                                                     Settings.CurrentProject.ProjectDetails.DefaultTeamId,
                                                                     FilterModel.Iteration.Id,
                                                                     null)
                                             , true);

                var workItems = response.Data?.ToList();

                // If the response has no data, the old lists stay, but the selections are still
                // reset below.
                if (workItems != null)
                {
                    SetupAssignees(_iterationsDataManager.GetAvailableAssignees(workItems));
                    SetupWorkItemTypes(_iterationsDataManager.GetAvailableWorkItemTypes(workItems));
                }

                // Resets the selection to the first entries: the blank member and
                // AdditionalFilter.
                FilterModel.Assignee = Assignees?.FirstOrDefault();

                if (WorkItemTypes is not null)
                {
                    FilterModel.Type = WorkItemTypes.FirstOrDefault();
                }

                FilterModel.RefreshTypeProperty();
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// A null input leaves the current list unchanged. For members A and B, the list becomes
        /// [blank, Unassigned (empty Id), A, B].
        /// </summary>
        private void SetupAssignees(IEnumerable<TeamMemberModel> assignees)
        {
            if (assignees != null)
            {
                Assignees = new ObservableCollection<TeamMemberModel>(assignees);
                Assignees.Insert(0, new TeamMemberModel { Id = string.Empty, DisplayName = Resources.BaseStringResources.Unassigned });
                Assignees.Insert(0, new TeamMemberModel { });
            }
        }

        private void SetupWorkItemTypes(IEnumerable<WorkItemType> availableWorkItemTypes)
        {
            // A null input throws at ToList.
            WorkItemTypes = new ObservableCollection<WorkItemType>(availableWorkItemTypes.ToList());
            WorkItemTypes.Insert(0, WorkItemType.AdditionalFilter);
        }

        #endregion
    }
}
