using System;
using System.Linq;
using Host;
using LantaTix.Base.Helpers;
using LantaTix.Core;
using LantaTix.Core.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// The real App on the host's platform stand-in (its UI thread and screen), for tests that act as
    /// the user: they run the commands the page binds and read the values it shows.
    /// </summary>
    public partial class ServerFixture
    {
        public App App { get; private set; }

        /// <summary>
        /// The page the user sees (a modal top, a navigation page's current page, an open menu).
        /// </summary>
        public Page Page => Phone.CurrentPage;

        /// <summary>
        /// (Re)starts the App as the phone does (new App(initializer) on the UI thread) and waits until
        /// the screen settles.
        /// </summary>
        public App StartApp() => App = global::Host.Program.Start();

        /// <summary>
        /// The view model of the page the user sees.
        /// </summary>
        public T ViewModel<T>() => Assert.IsAssignableFrom<T>(Phone.Run(() => Page.BindingContext));

        /// <summary>
        /// Runs the action on the UI thread, as a touch would, and waits until the screen settles.
        /// </summary>
        public void Act(Action action)
        {
            Phone.Run(action);
            Phone.Settle();
        }

        /// <summary>
        /// Runs a command the page binds, with its parameter.
        /// </summary>
        public void Execute(System.Windows.Input.ICommand command, object parameter = null) => Act(() => command.Execute(parameter));

        /// <summary>
        /// Opens the side menu, as its button does.
        /// </summary>
        public void OpenMenu() => Act(() => ((FlyoutPage)Application.Current.MainPage).IsPresented = true);

        /// <summary>
        /// Opens the page from the side menu, after picking the project there when one is named.
        /// </summary>
        public void OpenFromMenu(string pageName, string project = null)
        {
            OpenMenu();
            var menu = ViewModel<MasterDetailViewModel>();
            if (project != null && project != Settings.CurrentProject.Name)
            {
                Act(() => menu.SelectedProject = menu.ProjectList.Single(p => p.Name == project));
                OpenMenu();
                menu = ViewModel<MasterDetailViewModel>();
            }
            Execute(menu.NavigateCommand, menu.MenuItems.Single(i => i.PageName == pageName));
        }

        /// <summary>
        /// From the side menu's Settings, changes to the organization: Overview of its first project.
        /// </summary>
        public void ChangeOrganization(string organization)
        {
            OpenFromMenu("SettingsView");
            Execute(ViewModel<SettingsViewModel>().ChangeOrganizationCommand);
            var organizations = ViewModel<SelectOrganizationViewModel>();
            Execute(organizations.SelectOrganizationCommand, organizations.OrganizationsList.Single(o => o.OrganizationName == organization));
        }

        /// <summary>
        /// Forgets the saved session and starts the App: Welcome.
        /// </summary>
        public void StartSignedOut()
        {
            Settings.CurrentProfile = null;
            Settings.CurrentOrganization = null;
            Settings.CurrentProject = null;
            StartApp();
        }

        /// <summary>
        /// From Welcome: signs in (the browser goes through the server's authorize page), then
        /// chooses the organization: Overview of its first project by name.
        /// </summary>
        public void SignInToOverview()
        {
            StartSignedOut();
            Execute(ViewModel<WelcomeViewModel>().SignInCommand);
            var organizations = ViewModel<SelectOrganizationViewModel>();
            Execute(organizations.SelectOrganizationCommand, organizations.OrganizationsList.Single(o => o.OrganizationName == Organization));
        }
    }
}
