/*
 * Each test restarts the App through the ServerFixture helpers: StartSignedOut or
 * SignInToOverview. No test relies on pages another left open, but Settings and the server's data
 * carry over between tests. Checks read the current page type, its view model and Phone.Render's
 * text, so they cover both the bound state and what the user would see. All classes in the "App"
 * collection share one ServerFixture, and xUnit runs the tests of one collection one at a time.
 */
using System.Linq;
using Host;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels;
using LantaTix.Core.ViewModels.Popups;
using LantaTix.Core.Views;
using Prism.Ioc;
using Unity;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// The start of the program through to Overview, the side menu and the member card, through the
    /// real App on the host's platform stand-in.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        /// <summary>
        /// The collection's single ServerFixture; its App, server and Settings are shared with the
        /// other test classes of the "App" collection.
        /// </summary>
        private readonly ServerFixture _app;

        public StartTests(ServerFixture app)
        {
            _app = app;
        }

        [Fact]
        public void StartWithoutSessionShowsWelcome()
        {
            _app.StartSignedOut();

            // StartSignedOut clears the profile, organization and project in Settings before
            // StartApp, so this is the page the App picks with no saved session.
            Assert.IsType<WelcomeView>(_app.Page);
            Assert.Contains("[Sign in with Microsoft]", Phone.Render());
        }

        [Fact]
        public void SignInListsOrganizations()
        {
            _app.StartSignedOut();
            // The sign-in runs against the fixture's server; the checks below show the profile was
            // stored in Settings and the fixture's Organization is offered.
            _app.Execute(_app.ViewModel<WelcomeViewModel>().SignInCommand);

            Assert.IsType<SelectOrganizationView>(_app.Page);
            Assert.Equal("Alex Morgan", Settings.CurrentProfile.DisplayName);
            Assert.Contains(_app.ViewModel<SelectOrganizationViewModel>().OrganizationsList, o => o.OrganizationName == ServerFixture.Organization);
        }

        [Fact]
        public void ChoosingOrganizationOpensOverviewOfFirstProject()
        {
            _app.SignInToOverview();

            Assert.IsType<OverviewView>(_app.Page);
            // The project is read from the view model, not the screen; a created-items count above
            // zero shows its details were loaded, not only its name.
            var project = _app.ViewModel<OverviewViewModel>().CurrentProject;
            Assert.Equal("Contoso Mobile", project.Name);
            Assert.True(project.ProjectDetails.NumberOfCreatedWorkItems > 0);
            Assert.NotEmpty(project.ProjectDetails.MembersList);
            Assert.Equal(ServerFixture.Organization, Settings.CurrentOrganization.OrganizationName);
        }

        [Fact]
        public void RestartWithSavedSessionOpensOverview()
        {
            _app.SignInToOverview();
            // StartApp without clearing Settings keeps the session SignInToOverview saved, so the
            // restarted App must open straight on Overview of the same project.
            _app.StartApp();

            Assert.IsType<OverviewView>(_app.Page);
            Assert.Equal("Contoso Mobile", _app.ViewModel<OverviewViewModel>().CurrentProject.Name);
            Assert.Contains("Work items created", Phone.Render());
        }

        [Fact]
        public void SideMenuOpensEachPageThatExistsAndOverviewAgain()
        {
            _app.SignInToOverview();
            _app.OpenMenu();
            var items = _app.ViewModel<MasterDetailViewModel>().MenuItems.ToList();
            // The container's named registrations decide which menu items have a page; items with
            // no registration are skipped.
            var container = ((UnityContainerExtension)_app.App.Container).Instance;

            // Reverse visits the items from last to first, so the final navigation goes to the
            // first registered item, which the check after the loop requires to be Overview.
            foreach (var item in items.Where(i => container.IsRegistered(typeof(object), i.PageName)).Reverse())
            {
                // The menu is reopened and its view model read again before each item, as a user
                // taps the menu button first.
                _app.OpenMenu();
                _app.Execute(_app.ViewModel<MasterDetailViewModel>().NavigateCommand, item);
                // The page type's name must equal the item's PageName, the same string the
                // container lookup used.
                Assert.Equal(item.PageName, _app.Page.GetType().Name);
            }
            Assert.IsType<OverviewView>(_app.Page);
        }

        [Fact]
        public void SwitchingProjectReloadsOverview()
        {
            _app.SignInToOverview();
            _app.OpenMenu();
            var menu = _app.ViewModel<MasterDetailViewModel>();
            // Only SelectedProject is set; Overview is then expected to show the chosen project
            // with its description and loaded details.
            _app.Act(() => menu.SelectedProject = menu.ProjectList.Single(p => p.Name == "Fabrikam Web"));

            var project = _app.ViewModel<OverviewViewModel>().CurrentProject;
            Assert.Equal("Fabrikam Web", project.Name);
            Assert.Equal("Web shop relaunch", project.Description);
            Assert.NotNull(project.ProjectDetails);
        }

        [Fact]
        public void TeamMemberCardShowsNameAndEmailAndCloses()
        {
            _app.SignInToOverview();
            var overview = _app.ViewModel<OverviewViewModel>();
            TeamMemberModel member = overview.CurrentProject.ProjectDetails.MembersList.First(m => m.DisplayName == "Alex Morgan");
            // The command takes the member model itself, as the list binding would pass it.
            _app.Execute(overview.MemberSelectedCommand, member);

            var card = _app.ViewModel<UserInfoPopupViewModel>();
            Assert.Equal("alex.morgan@example.com", card.CurrentUser.Email);
            Assert.Contains("Alex Morgan", Phone.Render());

            _app.Execute(card.CloseCommand);
            // Closing the card must leave Overview, the page under the popup, on top.
            Assert.IsType<OverviewView>(_app.Page);
        }
    }
}
