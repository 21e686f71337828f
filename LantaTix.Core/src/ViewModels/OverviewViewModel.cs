/*
 * Shows the master-detail overview page. On each navigation to it, it reloads the current project
 * unless the base class reports that the project was already updated during that navigation. It
 * also opens a user info popup for a tapped team member.
 */
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.ViewModels.Popups;
using Prism.Events;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class OverviewViewModel : BaseMasterDetailViewModel
    {
        private ICommand _memberSelectedCommand;

        public ICommand MemberSelectedCommand
        {
            get
            {
                // The command is built on first read and cached in the field, so every later read
                // of the property returns the same instance.
                return _memberSelectedCommand ?? (_memberSelectedCommand =
                           new SerialCommand<TeamMemberModel>(async user =>
                           {
                               // The member is passed under the key nameof(TeamMemberModel), which
                               // is the literal string "TeamMemberModel", so the popup has to read
                               // it back with that same key.
                               var navigationParameters = new NavigationParameters { { nameof(TeamMemberModel), user } };
                               await NavigationService.Navigate<UserInfoPopupViewModel>(navigationParameters, null, true);
                           }));
            }
        }

        public OverviewViewModel(INavigationService navigationService,
                                 IProjectsDataManager projectsDataManager,
                                 IEventAggregator eventAggregator) : base(navigationService, projectsDataManager, eventAggregator)
        {
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The check runs after base.OnNavigatedTo. The project is reloaded here only when that
            // flag is false, which avoids loading the same project twice on one navigation.
            if (!WasProjectUpdatedInNavigatedTo)
            {
                await ReloadCurrentProject(true);
            }
        }
    }
}
