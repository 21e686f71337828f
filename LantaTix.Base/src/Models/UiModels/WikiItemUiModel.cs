/*
 * Bindable node of a page tree. Each item carries page data such as path, order, git item path,
 * urls, content and id. Its Children collection holds items of the same type, so a tree is built
 * by nesting instances, with Unfolded, LevelCounter and LinksLoading kept per node. Every property
 * except HasLinks and ChildrenLinksLoaded raises PropertyChanged through SetProperty when its
 * value changes.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class WikiItemUiModel : BindableBase
    {
        private string _path;
        private int _order;
        private bool _isParentPage;
        private string _gitItemPath;
        private string _url;
        private string _remoteUrl;
        private string _content;
        private bool _isNotConformant;
        private int _id;
        /// <summary>
        /// Null until assigned; replacing the collection notifies bindings, while adding or
        /// removing children raises only the collection's own CollectionChanged.
        /// </summary>
        private ObservableCollection<WikiItemUiModel> _children;
        private bool _unfolded;
        private int _levelCounter;
        private bool _linksLoading;
        private string _iconSource;

        public string Path
        {
            get => _path;
            set => SetProperty(ref _path, value);
        }

        public int Order
        {
            get => _order;
            set => SetProperty(ref _order, value);
        }

        public bool IsParentPage
        {
            get => _isParentPage;
            set => SetProperty(ref _isParentPage, value);
        }

        public string GitItemPath
        {
            get => _gitItemPath;
            set => SetProperty(ref _gitItemPath, value);
        }

        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public string RemoteUrl
        {
            get => _remoteUrl;
            set => SetProperty(ref _remoteUrl, value);
        }

        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public bool IsNotConformant
        {
            get => _isNotConformant;
            set => SetProperty(ref _isNotConformant, value);
        }

        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public ObservableCollection<WikiItemUiModel> Children
        {
            get => _children;
            set => SetProperty(ref _children, value);
        }

        public bool Unfolded
        {
            get => _unfolded;
            set => SetProperty(ref _unfolded, value);
        }

        public int LevelCounter
        {
            get => _levelCounter;
            set => SetProperty(ref _levelCounter, value);
        }

        public bool LinksLoading
        {
            get => _linksLoading;
            set => SetProperty(ref _linksLoading, value);
        }

        /// <summary>
        /// Recomputed from IsParentPage on each read, and setting IsParentPage raises
        /// PropertyChanged for IsParentPage only, not for HasLinks.
        /// </summary>
        public bool HasLinks => IsParentPage;
        /// <summary>
        /// Plain auto-property, so setting it raises no change notification.
        /// </summary>
        public bool ChildrenLinksLoaded { get; set; }

        public string IconSource
        {
            get
            {
                return _iconSource;
            }
            set
            {
                SetProperty(ref _iconSource, value);
            }
        }
    }
}
