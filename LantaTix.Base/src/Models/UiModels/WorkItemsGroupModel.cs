/*
 * Groups work items under a ParentWorkItem. The constructor copies the given children into this
 * collection, and setting ParentWorkItem raises PropertyChanged through the collection's own
 * OnPropertyChanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace LantaTix.Base.Models.UiModels
{
    public class WorkItemsGroupModel : ObservableCollection<WorkItemUiModel>
    {
        private WorkItemUiModel _parentWorkItem;

        public WorkItemUiModel ParentWorkItem
        {
            get
            {
                return _parentWorkItem;
            }
            set
            {
                // Unlike SetProperty, this raises PropertyChanged on every assignment, even when
                // the same item is assigned again.
                _parentWorkItem = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ParentWorkItem)));
            }
        }

        public WorkItemsGroupModel(IEnumerable<WorkItemUiModel> children) : base(children)
        {
        }
    }
}
