/*
 * Holds list filter and sort settings: a completed-items toggle, a WorkItemState, a SortById and a
 * SortByOptions value. Each raises PropertyChanged through SetProperty when it changes, so views
 * can react. Until set, they hold false and each enum's zero value.
 */
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class WorkItemFilterOptionsModel : BindableBase
    {
        private bool _showCompletedWorkItems;
        private WorkItemState _workItemState;
        private SortById _sortById;
        private SortByOptions _sortByOption;

        public bool ShowCompletedWorkItems
        {
            get => _showCompletedWorkItems;
            set => SetProperty(ref _showCompletedWorkItems, value);
        }

        public WorkItemState WorkItemState
        {
            get => _workItemState;
            set => SetProperty(ref _workItemState, value);
        }

        public SortById SortById
        {
            get => _sortById;
            set => SetProperty(ref _sortById, value);
        }

        public SortByOptions SortByOption
        {
            get => _sortByOption;
            set => SetProperty(ref _sortByOption, value);
        }
    }
}
