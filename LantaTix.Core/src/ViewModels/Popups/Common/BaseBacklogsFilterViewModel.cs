/*
 * Shared base for backlog filter popups: it holds the filter model being edited, a slot for the
 * starting filter, and the option lists a view binds its pickers to. The reload and apply commands
 * are created once in the constructor and call virtual methods that do nothing here, so a derived
 * popup supplies the real work. Derived code fills the pickers through the two setup helpers, each
 * of which puts catch-all entries at the top of its list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.Resources;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups.Common
{
    public class BaseBacklogsFilterViewModel : BaseViewModel
    {
        ObservableCollection<TeamMemberModel> _assignees;
        ObservableCollection<WorkItemType> _workItemTypes;
        ObservableCollection<BacklogCategory> _backlogCategories;
        ObservableRangeCollection<string> _iterations;
        BoardFilterOptionsModel _filterModel;
        BoardFilterOptionsModel _initialFilterModel;
        IOrderedEnumerable<IterationUiModel> _currentProjectAllIterations;

        /// <summary>
        /// Read from the current project in Settings on each access, not cached.
        /// </summary>
        protected ProjectDetailsModel ProjectDetails => Settings.CurrentProject.ProjectDetails;

        public BoardFilterOptionsModel FilterModel
        {
            get => _filterModel;
            set => SetProperty(ref _filterModel, value);
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no change notification, so bindings to
        /// it are not refreshed.
        /// </summary>
        public BoardFilterOptionsModel InitialFilterModel
        {
            get => _initialFilterModel;
            set => _initialFilterModel = value;
        }

        public ObservableCollection<TeamMemberModel> Assignees
        {
            get => _assignees;
            set => SetProperty(ref _assignees, value);
        }

        public ObservableCollection<WorkItemType> WorkItemTypes
        {
            get => _workItemTypes;
            set => SetProperty(ref _workItemTypes, value);
        }

        public ObservableCollection<BacklogCategory> BacklogCategories
        {
            get => _backlogCategories;
            set => SetProperty(ref _backlogCategories, value);
        }

        public ObservableRangeCollection<string> Iterations
        {
            get => _iterations;
            set => SetProperty(ref _iterations, value);
        }

        public IOrderedEnumerable<IterationUiModel> CurrentProjectAllIterations
        {
            get => _currentProjectAllIterations;
            set => SetProperty(ref _currentProjectAllIterations, value);
        }

        public ICommand ReloadFieldsCommand { get; }
        public ICommand ApplyCommand { get; }

        public BaseBacklogsFilterViewModel(INavigationService navigationService) : base(navigationService)
        {
            ReloadFieldsCommand = new SerialCommand(ReloadFields);
            ApplyCommand = new SerialCommand(Apply);
        }

        /// <summary>
        /// By default this does nothing and completes at once; derived popups override it to
        /// repopulate the option lists.
        /// </summary>
        protected virtual Task ReloadFields() =>
            Task.CompletedTask;

        protected virtual Task Apply() =>
            Task.CompletedTask;

        protected void SetupWorkItemTypes(System.Collections.Generic.IEnumerable<WorkItemType> availableWorkItemTypes)
        {
            var availableWorkItemTypesList = availableWorkItemTypes?.ToList();

            // Null or empty input leaves WorkItemTypes as it was, so any previous list stays
            // bound.
            if (availableWorkItemTypesList != null && availableWorkItemTypesList.Any())
            {
                WorkItemTypes = new ObservableCollection<WorkItemType>(availableWorkItemTypesList);
                // WorkItemType.All goes first so the picker offers a no-filter choice ahead of the
                // real types.
                WorkItemTypes.Insert(0, WorkItemType.All);
            }
        }

        protected void SetupAssignees(System.Collections.Generic.IEnumerable<TeamMemberModel> assignees)
        {
            // Null leaves Assignees unchanged, while an empty sequence still yields the two
            // leading entries.
            if (assignees != null)
            {
                Assignees = new ObservableCollection<TeamMemberModel>(assignees);
                Assignees.Insert(0, new TeamMemberModel
                {
                    Id = string.Empty,
                    DisplayName = BaseStringResources.Unassigned
                });
                // This is inserted after the Unassigned entry at index 0, so it pushes that entry
                // down. The final order is a blank member, then Unassigned with an empty Id, then
                // the given assignees; three assignees give five items.
                Assignees.Insert(0, new TeamMemberModel());
            }
        }
    }
}
