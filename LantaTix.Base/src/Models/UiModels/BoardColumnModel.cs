/*
 * Models one board column as a name and state, plus a full list of work items and a separate
 * filtered list. Views can narrow the filtered list without touching the full one. Every
 * assignment to AllWorkItems rebuilds FilteredWorkItems from it.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class BoardColumnModel : BindableBase, System.ICloneable
    {
        private string _name;
        private ObservableCollection<WorkItemUiModel> _allWorkItems;
        private ObservableCollection<WorkItemUiModel> _filteredWorkItems;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        /// <summary>
        /// Not filtered items in taskboard column
        /// </summary>
        public ObservableCollection<WorkItemUiModel> AllWorkItems
        {
            get => _allWorkItems;
            set
            {
                // FilteredWorkItems is replaced by a new collection of the same items even when
                // SetProperty finds the value unchanged, and a null list yields an empty filtered
                // collection rather than null.
                SetProperty(ref _allWorkItems, value);
                if (_allWorkItems == null)
                    FilteredWorkItems = new ObservableCollection<WorkItemUiModel>();
                else
                    FilteredWorkItems = new ObservableCollection<WorkItemUiModel>(_allWorkItems);
            }
        }

        public ObservableCollection<WorkItemUiModel> FilteredWorkItems
        {
            get => _filteredWorkItems;
            set => SetProperty(ref _filteredWorkItems, value);
        }

        public string State { get; set; }
        public BoardColumnModel()
        {
            // Writing the field bypasses the setter, so FilteredWorkItems stays null until
            // AllWorkItems is assigned for the first time.
            _allWorkItems = new ObservableCollection<WorkItemUiModel>();
        }

        public object Clone()
        {
            // MemberwiseClone is shallow, so the copy shares both work item collections with the
            // original.
            return this.MemberwiseClone();
        }
    }
}
