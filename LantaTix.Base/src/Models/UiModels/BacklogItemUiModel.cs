using System.Collections.ObjectModel;
using System.Linq;
using LantaTix.Base.Models.ApiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    /// <summary>
    /// A row of the backlog tree: a work item, its depth and the child rows built from its links.
    /// </summary>
    public class BacklogItemUiModel : BindableBase
    {
        private WorkItemUiModel _parentWorkItem;
        private ObservableCollection<BacklogItemUiModel> _children;
        private bool _unfolded;
        private bool _linksLoading;
        private int _levelCounter;

        public WorkItemUiModel ParentWorkItem
        {
            get => _parentWorkItem;
            set => SetProperty(ref _parentWorkItem, value);
        }

        public ObservableCollection<BacklogItemUiModel> Children
        {
            get => _children;
            set => SetProperty(ref _children, value);
        }

        public bool Unfolded
        {
            get => _unfolded;
            set => SetProperty(ref _unfolded, value);
        }

        public bool LinksLoading
        {
            get => _linksLoading;
            set => SetProperty(ref _linksLoading, value);
        }

        public int LevelCounter
        {
            get => _levelCounter;
            set => SetProperty(ref _levelCounter, value);
        }

        /// <summary>
        /// True when the work item has child links; it raises no notification of its own.
        /// </summary>
        public bool HasLinks => ParentWorkItem?.Links?.Any(link => link.RelationType?.RelationType == WorkItemRelationTypeEnum.Child) == true;

        /// <summary>
        /// Set once the children's own links were fetched.
        /// </summary>
        public bool ChildrenLinksLoaded { get; set; }
    }
}
