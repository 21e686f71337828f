/*
 * Groups a parent work item with a collection of BoardColumnModel columns. Replacing either raises
 * PropertyChanged, while item changes inside a column appear through that column's own
 * collections.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class TaskboardItemUiModel : BindableBase
    {
        private WorkItemUiModel _parentWorkItem;
        private ObservableCollection<BoardColumnModel> _columns;

        public WorkItemUiModel ParentWorkItem
        {
            get => _parentWorkItem;
            set => SetProperty(ref _parentWorkItem, value);
        }

        public ObservableCollection<BoardColumnModel> Columns
        {
            get => _columns;
            set => SetProperty(ref _columns, value);
        }
    }
}
