/*
 * Collects the three parts of a link across two navigations and returns them in one step.
 * InitializeAsync fetches the organization's link types when the popup opens and keeps every kind
 * except None. The work item comes later: OpenSearchWorkItemCommand opens the search popup, and
 * when that popup navigates back, OnNavigatedTo reads the picked item. AddCommand then packs the
 * chosen type, the item and the comment into a LinkUiModel and goes back with it. The page that
 * opened the popup receives the link as a navigation parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    /// <summary>
    /// Popup that builds a link: a link type, a work item picked in the search popup and a comment.
    /// Add hands the link back to the work item page.
    /// </summary>
    public class AddLinkPopupViewModel : BaseViewModel
    {
        private readonly IWorkItemsDataManager _workItemsDataManager;

        private ICommand _openSearchWorkItemCommand;
        private ICommand _addCommand;

        private List<RelationTypeUiModel> _linkTypes;
        private RelationTypeUiModel _selectedLinkType;
        private WorkItemUiModel _selectedWorkItem;
        private string _linkComment;

        public AddLinkPopupViewModel(INavigationService navigationService, IWorkItemsDataManager workItemsDataManager)
            : base(navigationService)
        {
            _workItemsDataManager = workItemsDataManager;
        }

        public List<RelationTypeUiModel> LinkTypes
        {
            get => _linkTypes;
            set => SetProperty(ref _linkTypes, value);
        }

        public RelationTypeUiModel SelectedLinkType
        {
            get => _selectedLinkType;
            set => SetProperty(ref _selectedLinkType, value);
        }

        public WorkItemUiModel SelectedWorkItem
        {
            get => _selectedWorkItem;
            set => SetProperty(ref _selectedWorkItem, value);
        }

        public string LinkComment
        {
            get => _linkComment;
            set => SetProperty(ref _linkComment, value);
        }

        /// <summary>
        /// The command is built on first read and kept in the field, so every binding gets the same
        /// command instance.
        /// </summary>
        public ICommand OpenSearchWorkItemCommand => _openSearchWorkItemCommand ?? (_openSearchWorkItemCommand = new SerialCommand(async () =>
        {
            // The search popup opens with no parameters. Its choice comes back through
            // OnNavigatedTo, not as a result of this call.
            await NavigationService.Navigate<SearchWorkItemPopupViewModel>();
        }));

        /// <summary>
        /// Does nothing until both a link type and a work item are chosen.
        /// </summary>
        public ICommand AddCommand => _addCommand ?? (_addCommand = new SerialCommand(async () =>
        {
            if (SelectedLinkType == null || SelectedWorkItem == null)
                return;

            // LinkComment is passed as it stands, so a comment box that was never touched gives a
            // null Comment.
            var link = new LinkUiModel { RelationType = SelectedLinkType, LinkedWorkItem = SelectedWorkItem, Comment = LinkComment };
            await NavigationService.GoBackAsync(new NavigationParameters { { ConstantHelper.NewLinkNavigationParameter, link } });
        }));

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                await base.InitializeAsync(parameters);

                // The ?. operator passes a null organization name when no organization is set,
                // instead of throwing here.
                var response = await MakeRequest(_workItemsDataManager.GetLinkTypes(Settings.CurrentOrganization?.OrganizationName));
                // Only the kinds the work item page groups and shows are offered.
                if (response.Success)
                    LinkTypes = response.Data.Where(type => type.RelationType != WorkItemRelationTypeEnum.None).ToList();
            }
            catch (Exception e)
            {
                // On failure LinkTypes keeps its previous value (null on the first load), and the
                // error goes to HandleError.
                HandleError(e, e.Message);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The search popup returns the picked work item under this key.
            if (parameters.TryGetValue(ConstantHelper.SearchedWorkItemNavigationParameter, out WorkItemUiModel workItem))
                SelectedWorkItem = workItem;
        }
    }
}
