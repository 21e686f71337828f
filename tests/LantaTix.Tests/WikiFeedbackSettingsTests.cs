/*
 * Tests the wiki tree and page view, feedback sending, the early-access prompt and the Settings
 * actions; each test starts with SignInToOverview, so the App restarts signed in. OpenWiki and
 * OpenFeedback reach a page through the side menu and return its view model, on which the tests
 * run bound commands with _app.Execute. Sent asks the server that ServerFixture started for the
 * feedback it has stored, so the feedback tests check what arrived there, not only the dialogs.
 * The early-access test sets Settings values and a private static field of
 * BaseMasterDetailViewModel before navigating, so it depends on that field's name.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using Acr.UserDialogs;
using DevOpsServer;
using Host;
using LantaTix.Base.Helpers;
using LantaTix.Core.ViewModels;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.ViewModels.Popups;
using LantaTix.Core.Views;
using LantaTix.Core.Views.Popups;
using Xamarin.Forms;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// The wiki, feedback (with the early-access prompt) and settings (change organization, sign
    /// out), through the real App on the host's platform stand-in.
    /// </summary>
    [Collection("App")]
    public class WikiFeedbackSettingsTests
    {
        private readonly ServerFixture _app;

        public WikiFeedbackSettingsTests(ServerFixture app)
        {
            _app = app;
        }

        [Fact]
        public void WikiListsPagesAsTreeAndExpandsParent()
        {
            var wiki = OpenWiki();

            // Only top-level pages are listed at first; ShowOrHideLinksCommand on /Home inserts
            // its child straight after it, with LevelCounter 1 for one step of depth.
            Assert.Equal(new[] { "/Home", "/FAQ" }, wiki.WikiItems.Select(i => i.Path));
            _app.Execute(wiki.ShowOrHideLinksCommand, wiki.WikiItems[0]);

            Assert.Equal(new[] { "/Home", "/Home/Team Agreements", "/FAQ" }, wiki.WikiItems.Select(i => i.Path));
            Assert.Equal(1, wiki.WikiItems[1].LevelCounter);
            Assert.Contains("Team Agreements", Phone.Render());
        }

        [Fact]
        public void CollapsingParentHidesAllItsDescendants()
        {
            var wiki = OpenWiki("Fabrikam Web");
            _app.Execute(wiki.ShowOrHideLinksCommand, wiki.WikiItems[0]);
            // This project's tree is deeper: /Home is expanded, then /Home/Architecture, so a
            // grandchild of /Home is listed.
            _app.Execute(wiki.ShowOrHideLinksCommand, wiki.WikiItems.Single(i => i.Path == "/Home/Architecture"));
            Assert.Contains(wiki.WikiItems, i => i.Path == "/Home/Architecture/Frontend");

            // Tapping /Home again collapses it; the expected list shows the grandchild goes too,
            // not only the direct child.
            _app.Execute(wiki.ShowOrHideLinksCommand, wiki.WikiItems[0]);

            Assert.Equal(new[] { "/Home", "/Release Notes" }, wiki.WikiItems.Select(i => i.Path));
        }

        [Fact]
        public void WikiPageShowsItsMarkdownAsHtml()
        {
            var wiki = OpenWiki();
            _app.Execute(wiki.WikiItemSelectedCommand, wiki.WikiItems[0]);

            Assert.IsType<WikiItemView>(_app.Page);
            var page = _app.ViewModel<WikiItemViewModel>();
            // The checks read both the generated HTML string and the rendered screen text.
            var html = ((HtmlWebViewSource)page.PageSource).Html;
            Assert.Contains("<strong>two weeks</strong>", html);
            Assert.Contains("Release train: every two weeks.", Phone.Render());
            // HTML written in the page's markdown is shown as text.
            Assert.Contains("&lt;span&gt;Demo on Fridays.&lt;/span&gt;", html);
        }

        [Fact]
        public void EmptyWikiPageShowsEmptyPageMessage()
        {
            var wiki = OpenWiki("Fabrikam Web");
            _app.Execute(wiki.WikiItemSelectedCommand, wiki.WikiItems.Single(i => i.Path == "/Release Notes"));

            var page = _app.ViewModel<WikiItemViewModel>();
            // An empty page leaves PageSource null, and the screen shows the view model's
            // EmptyListMessage, read from it rather than written out here.
            Assert.Null(page.PageSource);
            Assert.Contains(page.EmptyListMessage, Phone.Render());
        }

        [Fact]
        public void FeedbackSendsTextAndRating()
        {
            var feedback = OpenFeedback();
            // Both values are set in one Act on the UI thread, so the bindings hold them before
            // SendFeedback runs.
            _app.Act(() =>
            {
                feedback.TextValue = "Boards are great";
                feedback.StarValue = 4;
            });
            _app.Execute(feedback.SendFeedback);

            Assert.Equal("Message sent successfully", UserDialogs.Instance.Messages.Last().Text);
            // Sent reads the server's stored list, so this checks the message and rating fields of
            // what arrived; after a send the form is reset to empty text and StarValue -1.
            Assert.Contains(Sent(), f => (string)f["message"] == "Boards are great" && (int)f["rating"] == 4);
            Assert.Equal(string.Empty, feedback.TextValue);
            Assert.Equal(-1, feedback.StarValue);
        }

        [Fact]
        public void EmptyFeedbackShowsMessageAndSendsNothing()
        {
            var feedback = OpenFeedback();
            // Taking the count first makes the check below hold however much feedback earlier
            // tests stored.
            var before = Sent().Length;
            _app.Execute(feedback.SendFeedback);

            Assert.Equal("Please write a message first", UserDialogs.Instance.Messages.Last().Text);
            Assert.Equal(before, Sent().Length);
        }

        [Fact]
        public void EarlyAccessPromptShowsOnceAndLeadsToFeedback()
        {
            _app.SignInToOverview();
            // The first launch is moved two hours back and the shown-flag cleared, so the prompt's
            // conditions kept in Settings are met.
            Settings.FirstLaunchDateTime = DateTime.UtcNow.AddHours(-2);
            Settings.WasFeedbackPopupShown = false;
            // The session started over a minute ago: the static mark of its start is set back.
            typeof(BaseMasterDetailViewModel).GetField("_currentSessionLaunchDateTime", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, DateTime.UtcNow.AddMinutes(-2));
            // Opening a page from the menu is expected to put the prompt on top instead of the
            // page.
            _app.OpenFromMenu("WikiView");

            Assert.IsType<FeedbackMessagePopupView>(_app.Page);
            _app.Execute(_app.ViewModel<FeedbackMessagePopupViewModel>().GoToFeedbackCommand);

            Assert.IsType<FeedbackView>(_app.Page);
            // A second visit must reach the wiki itself, with no prompt.
            _app.OpenFromMenu("WikiView");
            Assert.IsType<WikiView>(_app.Page);
        }

        [Fact]
        public void ChangeOrganizationOpensOverviewOfChosenOrganization()
        {
            _app.SignInToOverview();
            _app.OpenFromMenu("SettingsView");
            _app.Execute(_app.ViewModel<SettingsViewModel>().ChangeOrganizationCommand);

            var organizations = _app.ViewModel<SelectOrganizationViewModel>();
            // Exactly one organization is offered here, and it is not the one signed in to.
            Assert.Equal(new[] { "northwind-labs" }, organizations.OrganizationsList.Select(o => o.OrganizationName));
            _app.Execute(organizations.SelectOrganizationCommand, organizations.OrganizationsList[0]);

            Assert.IsType<OverviewView>(_app.Page);
            // Choosing it opens Overview of that organization's first project and stores it as
            // CurrentOrganization.
            Assert.Equal("Northwind Portal", _app.ViewModel<OverviewViewModel>().CurrentProject.Name);
            Assert.Equal("northwind-labs", Settings.CurrentOrganization.OrganizationName);
        }

        [Fact]
        public void SignOutClearsSessionShowsWelcomeAndRestartStaysThere()
        {
            _app.SignInToOverview();
            _app.OpenFromMenu("SettingsView");
            _app.Execute(_app.ViewModel<SettingsViewModel>().LogoutCommand);

            Assert.IsType<WelcomeView>(_app.Page);
            // After sign-out the main page is a NavigationPage, no longer the FlyoutPage that
            // OpenMenu casts to.
            Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.Null(Settings.CurrentProfile);
            Assert.Null(Settings.CurrentOrganization);
            Assert.Null(Settings.CurrentProject);
            // The tokens are read through the fixture's SecureStorage, blocking on Result; both
            // must be gone.
            Assert.Null(_app.SecureStorage.Get("token").Result);
            Assert.Null(_app.SecureStorage.Get("refresh_token").Result);

            // A restart after sign-out must find no session to restore.
            _app.StartApp();
            Assert.IsType<WelcomeView>(_app.Page);
        }

        /// <summary>
        /// Signs in, opens the wiki from the menu (switching to the named project first when one is
        /// given) and returns its view model; null keeps the project SignInToOverview opened.
        /// </summary>
        private WikiViewModel OpenWiki(string project = null)
        {
            _app.SignInToOverview();
            _app.OpenFromMenu("WikiView", project);
            Assert.IsType<WikiView>(_app.Page);
            return _app.ViewModel<WikiViewModel>();
        }

        private FeedbackViewModel OpenFeedback()
        {
            // Each call restarts signed in, so the form starts empty whatever an earlier test
            // typed.
            _app.SignInToOverview();
            _app.OpenFromMenu("FeedbackView");
            return _app.ViewModel<FeedbackViewModel>();
        }

        /// <summary>
        /// The feedback the server has stored.
        /// </summary>
        private JsonObject[] Sent()
        {
            using var http = new HttpClient();
            // The server answers a GET on the feedback path with the stored items in a "value"
            // array; each element is returned as a JsonObject for field checks.
            var list = JsonNode.Parse(http.GetStringAsync(_app.Server.Address() + "/api/FeedBack/createfeedback").Result);
            return list["value"].AsArray().Select(f => f.AsObject()).ToArray();
        }
    }
}
