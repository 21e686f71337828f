/*
 * Shows one team member's details, opens an email to them and closes the popup. The member arrives
 * as a navigation parameter under the key "TeamMemberModel". Both commands are created lazily and
 * cached on first access.
 */
using System.Windows.Input;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Helpers;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class UserInfoPopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the same service that is passed to the base class; CloseCommand navigates through
        /// this field.
        /// </summary>
        INavigationService _navigationService;

        ICommand _openEmailCommand;
        ICommand _closeCommand;

        TeamMemberModel _currentUser;

        public UserInfoPopupViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            _navigationService = navigationService;
        }

        public TeamMemberModel CurrentUser
        {
            get => _currentUser;
            set => SetProperty(ref _currentUser, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // If the key is missing, CurrentUser keeps its previous value, which is null for a
            // fresh instance.
            if (parameters.TryGetValue("TeamMemberModel", out TeamMemberModel teamMemberModel))
            {
                CurrentUser = teamMemberModel;
            }
        }

        public ICommand OpenEmailCommand => _openEmailCommand ??
                                            (_openEmailCommand = new SerialCommand(async () =>
                                                                                   {
                                                                                       // Reads CurrentUser.Email, so OnNavigatedTo must
                                                                                       // have set CurrentUser before this runs.
                                                                                       await EssentialsHelper.TryOpenEmailClient(CurrentUser.Email);
                                                                                   }));

        public ICommand CloseCommand => _closeCommand ??
                                        (_closeCommand = new SerialCommand(async () =>
                                                                           {
                                                                               // Goes back without parameters, so the previous page
                                                                               // receives no result from this popup.
                                                                               await _navigationService.GoBackAsync();
                                                                           }));
    }
}
