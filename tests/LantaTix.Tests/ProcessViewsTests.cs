using System.Linq;
using Host;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.ViewModels;
using LantaTix.Core.ViewModels.Popups;
using LantaTix.Core.ViewModels.Work_Items;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// The "More options" views of the Basic and CMMI processes, through the real App: the
    /// northwind-labs projects Tailspin Toys (Basic) and Woodgrove Bank (CMMI).
    /// </summary>
    [Collection("App")]
    public class ProcessViewsTests
    {
        private readonly ServerFixture _app;

        public ProcessViewsTests(ServerFixture app)
        {
            _app = app;
        }

        [Fact]
        public void NewBasicTaskAndCmmiReviewShowTheirOwnFields()
        {
            _app.SignInToOverview();
            _app.ChangeOrganization("northwind-labs");

            AssertMoreOptionsShow("Tailspin Toys", WorkItemType.Task, "Remaining work");
            AssertMoreOptionsShow("Woodgrove Bank", WorkItemType.Review, "Called by");
        }

        /// <summary>
        /// Picks the project in the side menu, then Work items, "+" and the type: the field shows once
        /// More options is tapped.
        /// </summary>
        private void AssertMoreOptionsShow(string project, WorkItemType type, string field)
        {
            _app.OpenFromMenu("WorkItemsView", project);
            _app.Execute(_app.ViewModel<WorkItemsViewModel>().NavigateToNewWorkItemCommand);
            var types = _app.ViewModel<SelectWorkItemTypePopupViewModel>();
            _app.Execute(types.GoToDetailCommand, types.WorkItemTypeList.Single(t => t.Type == type));
            Assert.DoesNotContain(field, Phone.Render());
            Assert.DoesNotContain("error", Phone.Execute("tap More options"));
            Assert.Contains(field, Phone.Render());
        }
    }
}
