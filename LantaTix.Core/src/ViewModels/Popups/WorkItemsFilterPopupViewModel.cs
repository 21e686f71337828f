/*
 * Backs the popup where a user picks a work item state filter and sort options. The opening page
 * passes a WorkItemFilterOptionsModel under the key "WorkItemFilterOptionsModel", and the popup
 * edits that object through bindings. Apply then navigates back with the bound model under the
 * same key. State choices come from the current project's process type, with All first, and are
 * rebuilt when the user changes whether completed items are shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class WorkItemsFilterPopupViewModel : BaseViewModel
    {
        WorkItemFilterOptionsModel _filterModel;
        ObservableRangeCollection<WorkItemState> _filterOptions;
        ObservableRangeCollection<SortByOptions> _sortOptions;
        ObservableRangeCollection<SortById> _sortByIdOptions;

        public WorkItemFilterOptionsModel FilterModel
        {
            get => _filterModel;
            set => SetProperty(ref _filterModel, value);
        }

        public ObservableRangeCollection<WorkItemState> FilterOptions
        {
            get => _filterOptions;
            set => SetProperty(ref _filterOptions, value);
        }

        public ObservableRangeCollection<SortByOptions> SortOptions
        {
            get => _sortOptions;
            set => SetProperty(ref _sortOptions, value);
        }

        public ObservableRangeCollection<SortById> SortByIdOptions
        {
            get => _sortByIdOptions;
            set => SetProperty(ref _sortByIdOptions, value);
        }

        /// <summary>
        /// Both commands are created on first access and reused afterwards.
        /// </summary>
        ICommand _applyCommand;
        public ICommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new SerialCommand(ExecuteApplyCommand));

        ICommand _reloadAvailableWorkItemStatesCommand;
        public ICommand ReloadAvailableWorkItemStatesCommand =>
            _reloadAvailableWorkItemStatesCommand ?? (_reloadAvailableWorkItemStatesCommand =
                new SerialCommand(ExecuteReloadAvailableWorkItemStatesCommand));

        public WorkItemsFilterPopupViewModel(INavigationService navigationService) : base(navigationService)
        {
            // Sort choices are fixed and do not depend on the project.
            SortOptions = new ObservableRangeCollection<SortByOptions>
            {
                 SortByOptions.Id,
                 SortByOptions.Title,
                 SortByOptions.Type,
                 SortByOptions.Status,
                 SortByOptions.AssignedTo
            };

            SortByIdOptions = new ObservableRangeCollection<SortById>
            {
                SortById.Lower,
                SortById.Higher
            };

            FilterOptions = new ObservableRangeCollection<WorkItemState>
            {
                WorkItemState.All
            };

            // States for the project's process type are appended after All in one call, with the
            // range reported as an Add change.
            FilterOptions.AddRange(EnumsMapper
                .ProcessTypeToStates(
                    Settings.CurrentProject.ProjectDetails.ProjectProcessType), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // If the key is missing, FilterModel stays as it was.
            if (parameters.TryGetValue("WorkItemFilterOptionsModel", out WorkItemFilterOptionsModel model))
                FilterModel = model;
        }

        async Task ExecuteApplyCommand()
        {
            // The key matches the one read in OnNavigatedTo, so the opening page can read the
            // edited model back under the same name.
            var navigationParams = new NavigationParameters()
            {
                { "WorkItemFilterOptionsModel", FilterModel }
            };

            await NavigationService.GoBackAsync(navigationParams);
        }

        void ExecuteReloadAvailableWorkItemStatesCommand()
        {
            // This is read before the state list is replaced, so the earlier choice can be
            // restored if it is still offered.
            var selectedState = FilterModel.WorkItemState;

            // A new collection is built rather than cleared, so the FilterOptions setter notifies
            // bindings of the new list.
            FilterOptions = new ObservableRangeCollection<WorkItemState>
            {
                WorkItemState.All
            };

            FilterOptions.AddRange(EnumsMapper
               .ProcessTypeToStates(
                   Settings.CurrentProject.ProjectDetails.ProjectProcessType), System.Collections.Specialized.NotifyCollectionChangedAction.Add);

            // When completed items are hidden, the last state from the mapper is dropped from the
            // choices.
            if (!FilterModel.ShowCompletedWorkItems)
                FilterOptions.Remove(FilterOptions.Last());

            // Suppose the selected state was the last one and completed items were just hidden. It
            // is then no longer in the list, so the selection falls back to All.
            if (!FilterOptions.Contains(selectedState))
                selectedState = WorkItemState.All;

            // Setting two other values first guarantees the final assignment is a real change,
            // even when selectedState equals the old value, so the picker rebinds to the new list.
            FilterModel.WorkItemState = WorkItemState.All;
            FilterModel.WorkItemState = WorkItemState.ToDo;
            FilterModel.WorkItemState = selectedState;
        }
    }
}
