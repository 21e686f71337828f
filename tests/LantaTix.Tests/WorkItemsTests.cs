/*
 * Drives the work item list, its filter popup, the new and edit page and the tag and link popups
 * through the App, then checks the results on screen and on the server. ServerItem and
 * CountContosoItems read the server through the fixture's hand-wired WorkItemsApi and WorkItems
 * manager, not through the App. The server keeps its data for the whole run, so items are found by
 * id rather than by title, and the create test compares counts before and after. Helpers depend on
 * order: OpenItem reads the list page, which CreateItem and each save leave showing.
 */
using System;
using System.Linq;
using System.Threading;
using Host;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Core.ViewModels;
using LantaTix.Core.ViewModels.Popups;
using LantaTix.Core.ViewModels.Work_Items;
using LantaTix.Core.Views;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// Work items through the real App: list, search, paging, filter, create, edit, tags and links.
    /// Fabrikam Web is only read; items are created and changed in Contoso Mobile.
    /// </summary>
    [Collection("App")]
    public class WorkItemsTests
    {
        private readonly ServerFixture _app;

        public WorkItemsTests(ServerFixture app)
        {
            _app = app;
        }

        [Fact]
        public void ListHidesCompletedAndSearchFindsByTitle()
        {
            var list = OpenWorkItems();

            Assert.IsType<WorkItemsView>(_app.Page);
            // The default list leaves out Done items and is ordered by id from highest to lowest,
            // as the descending comparison checks.
            Assert.Contains(list.FilteredWorkItems, w => w.Title.Value == "Offline mode");
            Assert.DoesNotContain(list.FilteredWorkItems, w => w.StateModel?.Name == "Done");
            Assert.Equal(list.FilteredWorkItems.Select(w => w.Id).OrderByDescending(id => id), list.FilteredWorkItems.Select(w => w.Id));

            // Term is set on the UI thread first, then the search command reads it; matches are
            // expected on the title, ignoring case.
            _app.Act(() => list.Term = "cache");
            _app.Execute(list.SearchWorkItemsCommand);

            Assert.NotEmpty(list.FilteredWorkItems);
            Assert.All(list.FilteredWorkItems, w => Assert.Contains("cache", w.Title.Value, StringComparison.OrdinalIgnoreCase));
            Assert.Contains("Cache recent orders", Phone.Render());
        }

        [Fact]
        public void ScrollingLoadsTheNextPage()
        {
            var list = OpenWorkItems("Fabrikam Web");
            // With completed items shown the project holds more than one page; the first load
            // brings 20.
            ApplyFilter(list, filter => filter.FilterModel.ShowCompletedWorkItems = true);
            Assert.Equal(20, list.FilteredWorkItems.Count);

            // The host's scroll loads the next page: 24 items in all, none repeated, and
            // ItemTreshold is expected to be -1 after this last page.
            Phone.Execute("scroll");

            Assert.Equal(24, list.FilteredWorkItems.Count);
            Assert.Equal(24, list.FilteredWorkItems.Select(w => w.Id).Distinct().Count());
            Assert.Equal(-1, list.ItemTreshold);
        }

        [Fact]
        public void FilterByStateWithCompletedShownSortedByTitle()
        {
            var list = OpenWorkItems();
            ApplyFilter(list, filter =>
            {
                // The switch's command runs after the flip: with completed shown the last state stays.
                Assert.True(filter.FilterModel.ShowCompletedWorkItems);
                Assert.Contains(WorkItemState.Ready, filter.FilterOptions);
                Assert.Contains(SortByOptions.Title, filter.SortOptions);
                // Done is chosen as the state and Title as the sort; the result must hold only
                // Done items.
                filter.FilterModel.WorkItemState = WorkItemState.Done;
                filter.FilterModel.SortByOption = SortByOptions.Title;
            }, "tap Completed work items");

            var titles = list.FilteredWorkItems.Select(w => w.Title.Value).ToList();
            Assert.NotEmpty(titles);
            Assert.All(list.FilteredWorkItems, w => Assert.Equal("Done", w.StateModel.Name));
            // The expected order is descending by ordinal comparison, so titles "Beta" and "Alpha"
            // show as Beta, then Alpha.
            Assert.Equal(titles.OrderByDescending(t => t, StringComparer.Ordinal), titles);
        }

        [Fact]
        public void EmptyTitleShowsMessageAndSendsNothingThenCreates()
        {
            var page = NewItemPage();
            // A new page's FullName is "New" plus the type in capitals; the count is taken first,
            // so the failed save below can be shown to send nothing.
            Assert.Equal("New TASK", page.FullName);
            var before = CountContosoItems();

            // With an empty title the save stays on the page and shows the required-field message;
            // the unchanged count proves nothing reached the server.
            _app.Execute(page.CreateWorkItemCommand);

            Assert.IsType<NewWorkItemPageView>(_app.Page);
            Assert.Contains("This field is required", Phone.Render());
            Assert.Equal(before, CountContosoItems());

            // The Guid suffix keeps the title apart from items other tests created; "type Title"
            // enters it through the on-screen field, as a user would.
            var title = "Created " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Phone.Execute("type Title " + title);
            _app.Execute(page.CreateWorkItemCommand);

            // The type popup closed when the page opened: Save leads back to the list, the new item on top.
            Assert.IsType<WorkItemsView>(_app.Page);
            // After the save the page's WorkItem carries the server id, which must match the first
            // list entry.
            Assert.Equal(page.WorkItem.Id, _app.ViewModel<WorkItemsViewModel>().FilteredWorkItems[0].Id);
            var saved = ServerItem(page.WorkItem.Id);
            Assert.Equal(title, saved.Fields.Title);
            Assert.Equal("Task", saved.Fields.WorkItemType);
            // The count asks with ShowCompletedWorkItems and Top 1000, so items in every state are
            // counted, up to that limit.
            Assert.Equal(before + 1, CountContosoItems());
        }

        [Fact]
        public void EditStateAssigneeIterationAndTypeFieldIsSaved()
        {
            // Each pick goes through the named field on screen; Activity is reached only after
            // tapping More options, so that pick is checked for an error.
            var page = OpenItem(CreateItem("Edit me"));
            Phone.Execute("pick Status In Progress");
            Phone.Execute("pick \"Assigned to\" Sam Rivera");
            Phone.Execute("pick Iteration Sprint 4");
            Phone.Execute("tap More options");
            Assert.DoesNotContain("error", Phone.Execute("pick Activity Design"));

            _app.Execute(page.CreateWorkItemCommand);

            Assert.IsType<WorkItemsView>(_app.Page);
            var fields = ServerItem(page.WorkItem.Id).Fields;
            Assert.Equal("In Progress", fields.State);
            Assert.Equal("Sam Rivera", fields.AssignedTo.DisplayName);
            // The iteration is stored as a path of the project and the sprint joined by a
            // backslash.
            Assert.Equal("Contoso Mobile\\Sprint 4", fields.IterationPath);
            Assert.Equal("Design", fields.Activity);
            // The list row shows id, title, assignee and state separated by " | ".
            Assert.Contains($"{page.WorkItem.Id} | Edit me | Sam Rivera | In Progress", Phone.Render());
        }

        [Fact]
        public void TagsAreAddedAndRemovedWithTheSave()
        {
            var id = CreateItem("Tagged");
            var page = OpenItem(id);
            AddTag(page, "alpha");
            AddTag(page, "beta");
            // A blank tag is dropped: the three adds leave two tags.
            AddTag(page, " ");
            Assert.Equal(new[] { "alpha", "beta" }, page.WorkItem.Tags);
            Assert.Contains("beta", Phone.Render());

            _app.Execute(page.DeleteTagCommand, "alpha");
            _app.Execute(page.CreateWorkItemCommand);
            // Tags are saved as one field; with one tag left it holds just that name.
            Assert.Equal("beta", ServerItem(id).Fields.Tags);

            // Removing the last tag clears them on the server too.
            page = OpenItem(id);
            _app.Execute(page.DeleteTagCommand, "beta");
            _app.Execute(page.CreateWorkItemCommand);
            // With no tags left the field comes back null from the server.
            Assert.Null(ServerItem(id).Fields.Tags);
        }

        [Fact]
        public void LinkFoundBySearchIsAddedWithCommentOpenedAndRemoved()
        {
            var target = CreateItem("Link target " + Guid.NewGuid().ToString("N").Substring(0, 6));
            var page = OpenItem(CreateItem("Link source"));

            _app.Execute(page.AddLinkCommand);
            var popup = _app.ViewModel<AddLinkPopupViewModel>();
            // A link type is chosen before the search popup is opened from the add-link popup.
            _app.Act(() => popup.SelectedLinkType = popup.LinkTypes.Single(t => t.Name == "Related"));
            _app.Execute(popup.OpenSearchWorkItemCommand);
            var search = _app.ViewModel<SearchWorkItemPopupViewModel>();
            var targetTitle = ServerItem(target).Fields.Title;
            _app.Act(() => search.Term = targetTitle);
            // Results appear only after typing pauses, so Wait polls the UI thread until the
            // target shows.
            var found = Wait(() => search.SearchResults?.FirstOrDefault(w => w.Id == target));
            _app.Execute(search.WorkItemSelectedCommand, found);

            // Choosing a result returns to the same add-link popup instance, now holding the
            // chosen item.
            Assert.Same(popup, _app.ViewModel<AddLinkPopupViewModel>());
            Assert.Equal(target, popup.SelectedWorkItem.Id);
            _app.Act(() => popup.LinkComment = "same area");
            _app.Execute(popup.AddCommand);

            // One group titled after the link type shows on the page; after the save the server
            // has one relation whose Uri ends with the target id and carries the comment.
            var group = Assert.Single(page.LinksGroupedList);
            Assert.Equal("Related", group.GroupTitle);
            _app.Execute(page.CreateWorkItemCommand);
            var relation = Assert.Single(ServerItem(page.WorkItem.Id).Links);
            Assert.EndsWith("/" + target, relation.Uri);
            Assert.Equal("same area", relation.Attributes.Comment);

            // The item is reopened from the list, so its links are the ones loaded from the
            // server.
            page = OpenItem(page.WorkItem.Id);
            var link = page.LinksGroupedList.Single().Single();
            // Tapping the link opens the linked item's page, named by type and id; going back
            // returns to the source page.
            _app.Execute(page.LinkTappedCommand, link);
            Assert.Equal($"TASK {target}", _app.ViewModel<NewWorkItemPageViewModel>().FullName);
            _app.Execute(_app.ViewModel<NewWorkItemPageViewModel>().GoBackCommand);

            // The link is looked up again after going back, then removed from the page before any
            // save.
            link = page.LinksGroupedList.Single().Single();
            _app.Execute(page.RemoveLinkCommand, link);
            Assert.Empty(page.LinksGroupedList);
            // A tag added before the save leaves the removed link off the list.
            AddTag(page, "linked");
            Assert.Empty(page.LinksGroupedList);
            _app.Execute(page.CreateWorkItemCommand);
            // Links may come back null when there are none, so null counts as empty.
            Assert.Empty(ServerItem(page.WorkItem.Id).Links ?? new System.Collections.Generic.List<LinkApiModel>());
        }

        #region Helpers

        /// <summary>
        /// Signs in afresh and opens the work item list of the given project, by default the one
        /// this class changes.
        /// </summary>
        private WorkItemsViewModel OpenWorkItems(string project = "Contoso Mobile")
        {
            _app.SignInToOverview();
            _app.OpenFromMenu("WorkItemsView", project);
            return _app.ViewModel<WorkItemsViewModel>();
        }

        /// <summary>
        /// Opens the filter, runs the host commands (as typed on the phone), changes the filter and
        /// applies it.
        /// </summary>
        private void ApplyFilter(WorkItemsViewModel list, Action<WorkItemsFilterPopupViewModel> change, params string[] commands)
        {
            // Host commands run before the change, so the change sees the popup as those taps left
            // it; applying must return to the list.
            _app.Execute(list.FilterCommand);
            var filter = _app.ViewModel<WorkItemsFilterPopupViewModel>();
            foreach (var command in commands)
                Assert.DoesNotContain("error", Phone.Execute(command));
            _app.Act(() => change(filter));
            _app.Execute(filter.ApplyCommand);
            Assert.IsType<WorkItemsView>(_app.Page);
        }

        /// <summary>
        /// From the list's "+", the type popup's Task: the page of a new task.
        /// </summary>
        private NewWorkItemPageViewModel NewItemPage()
        {
            var list = OpenWorkItems();
            _app.Execute(list.NavigateToNewWorkItemCommand);
            var types = _app.ViewModel<SelectWorkItemTypePopupViewModel>();
            // Task is picked from the popup's list by its enum value, not its label.
            _app.Execute(types.GoToDetailCommand, types.WorkItemTypeList.Single(t => t.Type == WorkItemType.Task));
            return _app.ViewModel<NewWorkItemPageViewModel>();
        }

        /// <summary>
        /// Creates a task with the title: back on the list. Returns its id.
        /// </summary>
        private int CreateItem(string title)
        {
            var page = NewItemPage();
            // The title is set on the bound model directly, unlike the create test, which types it
            // into the field.
            _app.Act(() => page.WorkItem.Title.Value = title);
            _app.Execute(page.CreateWorkItemCommand);
            // Read after the save, Id holds the new item's server id.
            return page.WorkItem.Id;
        }

        private NewWorkItemPageViewModel OpenItem(int id)
        {
            // The list page must be showing and the item must be in its filtered list, or Single
            // throws.
            var list = _app.ViewModel<WorkItemsViewModel>();
            _app.Execute(list.WorkItemSelectedCommand, list.FilteredWorkItems.Single(w => w.Id == id));
            return _app.ViewModel<NewWorkItemPageViewModel>();
        }

        private void AddTag(NewWorkItemPageViewModel page, string tag)
        {
            _app.Execute(page.AddTagCommand);
            var popup = _app.ViewModel<AddTagPopupViewModel>();
            _app.Act(() => popup.TagName = tag);
            _app.Execute(popup.AddCommand);
        }

        /// <summary>
        /// Reads the item straight from the server with all relations expanded, so Links and Tags
        /// reflect what was saved; blocks on the task.
        /// </summary>
        private WorkItemApiModel ServerItem(int id) =>
            _app.WorkItemsApi.GetWorkItemById(id, ServerFixture.Organization,
                new WorkItemRevisionsFilterOptions { Expand = WorkItemExpandParameterEnum.All }).GetAwaiter().GetResult().Data;

        /// <summary>
        /// Counts through the fixture's manager, bypassing the App's list and its filters.
        /// </summary>
        private int CountContosoItems() => _app.WorkItems.GetBatchOfWorkItems(ServerFixture.Organization, "Contoso Mobile",
            new SearchOptionsModel { ShowCompletedWorkItems = true, Top = 1000 }).GetAwaiter().GetResult().Data.Count;

        /// <summary>
        /// Lets the UI thread run until the value shows (the search popup waits for typing to pause).
        /// </summary>
        private static T Wait<T>(Func<T> value) where T : class
        {
            // Up to 50 tries 100 ms apart, about five seconds in all; Settle between tries lets
            // queued UI work such as the delayed search run, and a TimeoutException ends the test
            // if the value never shows.
            for (var i = 0; i < 50; i++)
            {
                var result = Phone.Run(value);
                if (result != null)
                    return result;
                Thread.Sleep(100);
                Phone.Settle();
            }
            throw new TimeoutException();
        }

        #endregion
    }
}
