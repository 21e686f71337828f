/*
 * Checks three helpers without the server. Settings must read back the profile, organization,
 * project and first-launch flag it stores. The navigation extensions must turn view-model types
 * into navigation strings, which a fake INavigationService records. A navigation path must reduce
 * to the name of its last page. The fake keeps only the latest string it was asked for, so each
 * assertion has to follow directly after the call it checks.
 */
using System;
using System.Threading.Tasks;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;
using Prism.Navigation;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// Putting these tests in the App collection keeps xUnit from running them alongside the other
    /// classes in it, which matters because Settings is static state.
    /// </summary>
    [Collection("App")]
    public class BaseTests
    {
        /// <summary>
        /// These are empty view models; their full type names are the page names the extensions are
        /// expected to emit.
        /// </summary>
        private class FooViewModel : BindableBase { }
        private class BarViewModel : BindableBase { }

        /// <summary>
        /// Records the URI each navigation asks for.
        /// </summary>
        private class RecordingNavigationService : INavigationService
        {
            /// <summary>
            /// Holds the latest string passed to either NavigateAsync overload. A URI is stored by
            /// its OriginalString, so it compares exactly as it was built.
            /// </summary>
            public string Last;

            public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null,
                bool? useModalNavigation = null, bool animated = true)
            {
                Last = name;
                // A null result is enough because the tests only await the call.
                return Task.FromResult<INavigationResult>(null);
            }

            public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null,
                bool? useModalNavigation = null, bool animated = true)
            {
                Last = uri.OriginalString;
                return Task.FromResult<INavigationResult>(null);
            }

            /// <summary>
            /// Going back leaves Last unchanged.
            /// </summary>
            public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null) =>
                Task.FromResult<INavigationResult>(null);
        }

        [Fact]
        public void Settings_ReadBackWhatWasStored()
        {
            // Nested values, such as the project's process type and default team, must survive the
            // round trip along with the top-level fields.
            Settings.CurrentProfile = new ProfileModel { Id = "p1", DisplayName = "Alex" };
            Settings.CurrentOrganization = new OrganizationModel { OrganizationName = "org" };
            Settings.CurrentProject = new ProjectModel
            {
                Id = "42",
                Name = "Web",
                ProjectDetails = new ProjectDetailsModel { ProjectProcessType = ProjectProcessType.Scrum, DefaultTeamId = "t" }
            };
            Settings.FirstLaunchHappened = true;

            Assert.Equal("p1", Settings.CurrentProfile.Id);
            Assert.Equal("Alex", Settings.CurrentProfile.DisplayName);
            Assert.Equal("org", Settings.CurrentOrganization.OrganizationName);
            Assert.Equal("Web", Settings.CurrentProject.Name);
            Assert.Equal(ProjectProcessType.Scrum, Settings.CurrentProject.ProjectDetails.ProjectProcessType);
            Assert.Equal("t", Settings.CurrentProject.ProjectDetails.DefaultTeamId);
            Assert.True(Settings.FirstLaunchHappened);

            // Null and false must read back too, so clearing is checked as well as setting.
            Settings.CurrentProfile = null;
            Settings.FirstLaunchHappened = false;
            Assert.Null(Settings.CurrentProfile);
            Assert.False(Settings.FirstLaunchHappened);
        }

        [Fact]
        public async Task NavigationExtention_BuildsViewModelPaths()
        {
            var navigation = new RecordingNavigationService();
            var foo = typeof(FooViewModel).FullName;
            var bar = typeof(BarViewModel).FullName;

            // A single page is navigated to by the type's full name alone.
            await navigation.Navigate<FooViewModel>();
            Assert.Equal(foo, navigation.Last);

            await navigation.ResetNavigation<BarViewModel, FooViewModel, BarViewModel>(null, null, true, "Deep", "Deeper");
            Assert.Equal($"app:///{bar}/{foo}/{bar}/Deep/Deeper", navigation.Last);

            await navigation.StartFromCurrentPage<FooViewModel, BarViewModel>();
            Assert.Equal($"app:///{foo}/{bar}", navigation.Last);
        }

        [Fact]
        public void CurrentPageFromNavigationUriPath_TakesTheLastTypeName()
        {
            // Only the last segment is kept and its namespace is dropped. The second case shows
            // that a query string after the name is cut off as well.
            Assert.Equal("OverviewViewModel",
                "/LantaTix.Core.ViewModels.MasterDetailViewModel/LantaTix.Core.ViewModels.OverviewViewModel".CurrentPageFromNavigationUriPath());
            Assert.Equal("OverviewViewModel",
                "/LantaTix.Core.ViewModels.OverviewViewModel?id=1".CurrentPageFromNavigationUriPath());
        }
    }
}
