/*
 * Lists the pages of a project's wiki as an expandable tree flattened into one observable list.
 * OnNavigatedTo loads the wikis for the current organization and project, fills WikiItems with the
 * first wiki's pages and remembers its id. Expanding an item inserts its direct children right
 * after it. Collapsing removes the following items nested deeper, judged by each item's
 * LevelCounter. Selecting an item passes it and the remembered wiki id to WikiItemViewModel.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels.Common;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Services;

namespace LantaTix.Core.ViewModels
{
    public class WikiViewModel : BaseMasterDetailViewModel
    {
        #region private members
        private readonly IProjectsDataManager _projectsDataManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IWikiDataManager _wikiDataManager;
        private ObservableRangeCollection<WikiItemUiModel> _wikiItems;
        private ItemsContainerApiModel<WikiV2ApiModel> _generalWikis;
        /// <summary>
        /// Assigned only when pages load; otherwise it keeps its earlier value, null at first, and
        /// is passed on as is.
        /// </summary>
        private string _wikiIdentifier;
        private string _emptyListMessage;
        private bool _isPlainView;
        #endregion

        #region public members
        public ObservableRangeCollection<WikiItemUiModel> WikiItems
        {
            get => _wikiItems;
            set => SetProperty(ref _wikiItems, value);
        }
        public ItemsContainerApiModel<WikiV2ApiModel> GeneralWikis
        {
            get => _generalWikis;
            set => SetProperty(ref _generalWikis, value);
        }
        public string EmptyListMessage
        {
            get => _emptyListMessage;
            set => SetProperty(ref _emptyListMessage, value);
        }
        public bool IsPlainView
        {
            get => _isPlainView;
            set => SetProperty(ref _isPlainView, value);
        }

        public ICommand WikiItemSelectedCommand { get; }
        
        public ICommand ShowOrHideLinksCommand { get; }
        #endregion
        
        public WikiViewModel(INavigationService navigationService, IProjectsDataManager projectsDataManager,
            IEventAggregator eventAggregator, IWikiDataManager wikiDataManager) : base(navigationService,
            projectsDataManager, eventAggregator)
        {
            _wikiDataManager = wikiDataManager;
            WikiItemSelectedCommand = new SerialCommand<WikiItemUiModel>(WikiItemSelected);
            ShowOrHideLinksCommand = new SerialCommand<WikiItemUiModel>(ShowOrHideWorkItem);
            IsPlainView = false;
        }
        
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsLoading = true;
            try
            {
                GeneralWikis = await _wikiDataManager.GetWiki(Settings.CurrentOrganization.OrganizationName,
                    Settings.CurrentProject.Id);
                // A null container, null Items or a Count of zero all give the WikiPagesNotAdded
                // message; pages are fetched only for a positive count, and only from the first
                // wiki.
                if (GeneralWikis?.Items != null)
                {
                    if (GeneralWikis?.Count > 0)
                    {
                        WikiItems = await _wikiDataManager.GetPagesOfWiki(Settings.CurrentOrganization.OrganizationName,
                            Settings.CurrentProject.Id, GeneralWikis.Items.First().Id);
                        _wikiIdentifier = GeneralWikis.Items.First().Id;
                    }
                    else
                    {
                        EmptyListMessage = Resources.BaseStringResources.WikiPagesNotAdded;
                    }
                }
                else
                {
                    EmptyListMessage = Resources.BaseStringResources.WikiPagesNotAdded;
                }

                IsLoading = false;
            }

            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// Keys match what WikiItemViewModel reads: the item under its type name and the wiki id
        /// under "String".
        /// </summary>
        private async Task WikiItemSelected(WikiItemUiModel selectedWikiItem)
        {
            IsLoading = true;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add(nameof(WikiItemUiModel), selectedWikiItem);
            parameters.Add(nameof(String), _wikiIdentifier);
            await NavigationService.Navigate<WikiItemViewModel>(parameters);
        }
        
        /// <summary>
        /// The item's Unfolded flag decides the direction, so one command toggles a section open
        /// and closed.
        /// </summary>
        private async Task ShowOrHideWorkItem(WikiItemUiModel selectedWikiItem)
        {
            if (!selectedWikiItem.Unfolded)
            {
                await ExpandSection(WikiItems, selectedWikiItem);
            }
            else
            {
                CollapseSection(WikiItems, selectedWikiItem);
            }
        }
        
        /// <summary>
        /// Inserts only direct children, in order, right after the parent. Example: with [A, B] and
        /// A's children [A1, A2], index starts at 1, giving [A, A1, A2, B]. Grandchildren appear
        /// only when a child is expanded in turn.
        /// </summary>
        private async Task ExpandSection(ObservableRangeCollection<WikiItemUiModel> targetList,
            WikiItemUiModel parentItem)
        {
            parentItem.Unfolded = true;

            int index = targetList.IndexOf(parentItem) + 1;

            foreach (var wikiItem in parentItem.Children)
            {
                targetList.Insert(index++, wikiItem);
            }

        }

        /// <summary>
        /// Removes every visible descendant, not only direct children, by scanning forward while
        /// LevelCounter is deeper than the parent's. Example: collapsing P in [P level 1, C level
        /// 2, G level 3, S level 1] collects C and G and stops at S.
        /// </summary>
        private void CollapseSection(ObservableRangeCollection<WikiItemUiModel> targetList,
            WikiItemUiModel parentItem)
        {
            var subItemList = new List<WikiItemUiModel>();
            
            for (int i = targetList.IndexOf(parentItem) + 1; 
                i < targetList.Count && targetList[i].LevelCounter > parentItem.LevelCounter; 
                i++)
            {
                // Descendants are marked folded as they go, so an expanded child reappears
                // collapsed when its parent next expands.
                targetList[i].Unfolded = false;
                subItemList.Add(targetList[i]);
            }

            // Items are gathered first and removed afterwards, since removing during the scan
            // would shift the indices the loop reads; Reset selects the change notification raised
            // for the removal.
            targetList.RemoveRange(subItemList, NotifyCollectionChangedAction.Reset);

            parentItem.Unfolded = false;
        }
    }
}
