/*
 * Bindable parent work item with its children, plus an Unfolded flag; Parent, Children and
 * Unfolded notify through SetProperty, while LevelCounter does not.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class WorkItemRelationUiModel : BindableBase
    {
        private WorkItemUiModel _parent;
        /// <summary>
        /// Children is a plain IEnumerable, so only assigning a new sequence raises a notification.
        /// </summary>
        private IEnumerable<WorkItemUiModel> _children;
        private bool _unfolded;

        public WorkItemUiModel Parent
        {
            get => _parent;
            set => SetProperty(ref _parent, value);
        }

        public IEnumerable<WorkItemUiModel> Children
        {
            get => _children;
            set => SetProperty(ref _children, value);
        }

        public bool Unfolded
        {
            get => _unfolded;
            set => SetProperty(ref _unfolded, value);
        }

        public int LevelCounter { get; set; }
    }
}
