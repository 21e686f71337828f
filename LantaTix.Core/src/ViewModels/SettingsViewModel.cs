/*
 * Backs the settings page of the master-detail shell with two commands. One opens organization
 * selection. The other signs the user out through the auth manager and, only when that reports
 * success, restarts navigation at the welcome page.
 */
using System;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Extensions;
using LantaTix.Core.ViewModels.Common;
using Prism.Events;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class SettingsViewModel : BaseMasterDetailViewModel
    {
        private readonly IAuthManager _authManager;

        private ICommand _changeOrganizationCommand;
        private ICommand _logoutCommand;

        /// <summary>
        /// Like LogoutCommand, this is built on first read and cached. It navigates to
        /// SelectOrganizationViewModel with no parameters, and that view model loads its list for
        /// the current profile in InitializeAsync.
        /// </summary>
        public ICommand ChangeOrganizationCommand =>
            _changeOrganizationCommand ?? (_changeOrganizationCommand =
                new SerialCommand(
                    async () => { await NavigationService.Navigate<SelectOrganizationViewModel>(); }));

        public ICommand LogoutCommand => _logoutCommand ?? (_logoutCommand = new SerialCommand(async () =>
        {
            // A false result from LogOut leaves the user on this page and shows no message.
            if (await _authManager.LogOut())
            {
                // Resetting to Welcome inside a navigation page, as App starts, clears the back
                // stack, so Back cannot return to the signed-in pages.
                await NavigationService.StartFromCurrentPage<NavigationPageViewModel, WelcomeViewModel>();
            }
        }));

        public SettingsViewModel(INavigationService navigationService,
                                 IProjectsDataManager projectsDataManager,
                                 IAuthManager authManager,
                                 IEventAggregator eventAggregator) : base(navigationService, projectsDataManager, eventAggregator)
        {
            _authManager = authManager;
        }
    }
}
