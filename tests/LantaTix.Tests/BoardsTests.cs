/*
 * Drives the real app through the shared ServerFixture and the Phone driver. Tests sign in, open a
 * page from the menu, and act on its view model or on the rendered screen by label ("tap", "drag",
 * "pick"). They then check the view model, the rendered text or the state the server stored.
 * Because searches are debounced, Until polls for them. The board drag leaves its new item in
 * Done, while the taskboard drag moves its seed item back to To Do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Host;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.UserControls;
using LantaTix.Core.ViewModels;
using LantaTix.Core.ViewModels.Iterations;
using LantaTix.Core.ViewModels.Popups;
using Xamarin.Forms;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// Boards, backlogs, the sprint backlog and the taskboard through the real App, in Contoso Mobile
    /// (current sprint: Sprint 3). Items are created there; moved items are moved back.
    /// </summary>
    [Collection("App")]
    public class BoardsTests
    {
        /// <summary>
        /// xUnit supplies this from the App collection's fixture, so every test in the collection
        /// drives the same app.
        /// </summary>
        private readonly ServerFixture _app;

        public BoardsTests(ServerFixture app)
        {
            _app = app;
        }

        [Fact]
        public void BoardShowsTheColumnsOfALevelSearchesAndOpensACard()
        {
            // A freshly opened board starts at the epics level, shows that level's three columns
            // in order, and renders each card as id | title | assignee | state.
            var board = Open<BoardsViewModel>("BoardsView");

            Assert.Equal(BacklogCategory.Epics, board.FilterModel.BacklogCategory);
            Assert.Equal(new[] { "New", "In Progress", "Done" }, board.Items.Select(c => c.Name));
            Assert.Contains("25 | Mobile app v2 | Alex Morgan | In Progress", Phone.Render());

            // A term that matches nothing empties each column's filtered list but keeps the
            // columns. The second search brings the card back so it can be tapped.
            _app.Act(() => board.SearchText = "zzz");
            _app.Execute(board.SearchWorkItemsCommand);
            Assert.All(board.Items, c => Assert.Empty(c.FilteredWorkItems));
            _app.Act(() => board.SearchText = "Mobile");
            _app.Execute(board.SearchWorkItemsCommand);

            // A tap on the card (the list's row) opens it.
            Phone.Execute("tap Mobile app v2");
            // The tap navigates to the work item page, whose view model then holds item 25.
            Assert.Equal(25, _app.ViewModel<NewWorkItemPageViewModel>().WorkItem.Id);
        }

        [Fact]
        public void BoardAddsAnItemAndMovesItsCardToAnotherColumn()
        {
            // A random six-digit hex suffix keeps the title unique, so Single below finds only
            // this test's item.
            var title = "Board epic " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var board = Open<BoardsViewModel>("BoardsView");
            _app.Execute(board.AddNewWorkItemCommand);
            var page = _app.ViewModel<NewWorkItemPageViewModel>();
            // Adding from the epics level drafts an Epic.
            Assert.Equal(WorkItemType.Epic, page.WorkItem.TypeModel.Type);
            _app.Act(() => page.WorkItem.Title.Value = title);
            _app.Execute(page.CreateWorkItemCommand);

            // Creating returns to the board instance opened above, so its columns can be read
            // without reopening it. The new item lands in the first column.
            Assert.Same(board, _app.ViewModel<BoardsViewModel>());
            var id = board.Items[0].AllWorkItems.Single(w => w.Title.Value == title).Id;

            // The drag is checked in three places: the state read back from the server, the third
            // column's filtered list, and the rendered card, which shows no assignee.
            Phone.Execute($"drag {title} to Done");

            Assert.Equal("Done", State(id));
            Assert.Contains(board.Items[2].FilteredWorkItems, w => w.Id == id);
            Assert.Contains($"{id} | {title} | Unassigned | Done", Phone.Render());
        }

        [Fact]
        public void BoardFilterByLevelAssigneeIterationAndType()
        {
            var board = Open<BoardsViewModel>("BoardsView");
            // FilterCommand opens the filter popup, and each pick selects a value in one of its
            // pickers by label.
            _app.Execute(board.FilterCommand);
            // Features hold no item in an iteration: the list keeps its blank entry and fills again.
            Phone.Execute("pick \"By backlog categories\" Features");
            Phone.Execute("pick \"By backlog categories\" Backlog items");
            Phone.Execute("pick \"By assignees\" Alex Morgan");
            Phone.Execute("pick \"By iterations\" Sprint 3");
            Phone.Execute("tap Apply");

            // With backlog items, one assignee and Sprint 3 applied, only item 28 remains across
            // all columns.
            Assert.Equal(BacklogCategory.BacklogItems, board.FilterModel.BacklogCategory);
            Assert.Equal("Sprint 3", board.FilterModel.Iteration);
            Assert.Equal(new[] { 28 }, board.Items.SelectMany(c => c.FilteredWorkItems).Select(w => w.Id));

            // Adding the Bug type leaves no card in any column.
            _app.Execute(board.FilterCommand);
            Phone.Execute("pick \"By work item types\" Bug");
            Phone.Execute("tap Apply");
            Assert.Equal(WorkItemType.Bug, board.FilterModel.Type);
            Assert.Empty(board.Items.SelectMany(c => c.FilteredWorkItems));
        }

        [Fact]
        public void BacklogTreeExpandsSearchesAndOpensAnItem()
        {
            var backlog = Open<BacklogsPageViewModel>("BacklogsPage");
            // The backlog opens as a tree, and item 25 is one of its top-level rows.
            var epic = backlog.BacklogItems.Single(b => b.ParentWorkItem.Id == 25);

            // Expanding 25 inserts its children 26 and 27 at level 1, directly after it.
            _app.Execute(backlog.ShowOrHideLinksCommand, epic);
            Assert.Equal(new[] { 26, 27 }, backlog.BacklogItems.Where(b => b.LevelCounter == 1).Select(b => b.ParentWorkItem.Id));
            Assert.Contains("Offline mode", Phone.Render());

            // An item with no child links opens nothing.
            _app.Execute(backlog.ShowOrHideLinksCommand, backlog.BacklogItems.Single(b => b.ParentWorkItem.Id == 26));
            // Expanding 26 inserts 28, 29 and 31 after it. Expanding 31 adds nothing, so the final
            // order is 25, 26, 28, 29, 31, 27.
            _app.Execute(backlog.ShowOrHideLinksCommand, backlog.BacklogItems.Single(b => b.ParentWorkItem.Id == 31));
            Assert.Equal(new[] { 25, 26, 28, 29, 31, 27 }, backlog.BacklogItems.Select(b => b.ParentWorkItem.Id));
            Assert.DoesNotContain(">> ", Phone.Render());

            // Three letters search the whole tree (a task four levels down too), the list replaced on
            // the UI thread; two bring the tree back.
            var uiThread = Phone.Run(() => Environment.CurrentManagedThreadId);
            // Records the thread of every property change the search raises; each one must be the
            // UI thread captured above.
            var threads = new List<int>();
            backlog.PropertyChanged += (s, e) => threads.Add(Environment.CurrentManagedThreadId);
            // Three letters switch the view to a flat list of matches. It includes 33 from deep in
            // the tree, and the ids are sorted because the match order is not asserted.
            _app.Act(() => backlog.Term = "cache");
            Until(() => backlog.IsPlainView);
            Assert.Equal(new[] { 28, 33 }, backlog.BacklogItems.Select(b => b.ParentWorkItem.Id).OrderBy(i => i));
            Assert.All(threads, thread => Assert.Equal(uiThread, thread));
            // Two letters restore the tree view.
            _app.Act(() => backlog.Term = "ca");
            Until(() => !backlog.IsPlainView);

            // Selecting an item opens it on the work item page.
            _app.Execute(backlog.BacklogItemSelectedCommand, backlog.BacklogItems.First(b => b.ParentWorkItem.Id == 25));
            Assert.Equal(25, _app.ViewModel<NewWorkItemPageViewModel>().WorkItem.Id);
        }

        [Fact]
        public void BacklogFilterByIterationAndAssignee()
        {
            var backlog = Open<BacklogsPageViewModel>("BacklogsPage");
            // Filter applies both picks within one popup session.
            Filter(backlog, "pick \"By backlog categories\" Backlog items", "pick \"By iterations\" Sprint 3");

            var ids = backlog.BacklogItems.Select(b => b.ParentWorkItem.Id).ToList();
            Assert.Contains(28, ids);
            Assert.Contains(29, ids);
            Assert.DoesNotContain(30, ids);
            // Every remaining item has the Sprint 3 iteration path.
            Assert.All(backlog.BacklogItems, b => Assert.Equal("Contoso Mobile\\Sprint 3", b.ParentWorkItem.IterationPath));

            // Picking All lifts the iteration filter, and the assignee pick narrows the list
            // instead.
            Filter(backlog, "pick \"By iterations\" All", "pick \"By assignees\" Sam Rivera");
            Assert.All(backlog.BacklogItems, b => Assert.Equal("Sam Rivera", b.ParentWorkItem.AssignedTo.DisplayName));
            Assert.Contains(backlog.BacklogItems, b => b.ParentWorkItem.Id == 29);
        }

        [Fact]
        public void SprintBacklogShowsParentsWithChildrenSearchesAndOpensAnItem()
        {
            var sprint = Open<SprintBacklogsPageViewModel>("SprintBacklogsPage");

            Assert.Equal("Sprint 3", sprint.CurrentIteration.Name);
            // The sprint view opens on the current sprint. An entry with parent id -1 comes first,
            // followed by parents 28 and 29.
            Assert.Equal(new[] { -1, 28, 29 }, sprint.Backlogs.Select(b => b.Parent.Id));
            // Expanding index 1 (parent 28) inserts its children 32 and 33 directly after it.
            _app.Execute(sprint.ShowOrHideChildrenCommand, sprint.Backlogs[1]);
            Assert.Equal(new[] { -1, 28, 32, 33, 29 }, sprint.Backlogs.Select(b => b.Parent.Id));

            // Typed into the page's search bar, the term reaches the view model.
            var searchBar = Phone.Run(() => Find<CustomSearchBar>(_app.Page));
            // Typing into the page's own search bar must reach the view model's term and start a
            // search. The bar is found by walking the logical children.
            _app.Act(() => searchBar.SearchText = "cache");
            Until(() => sprint.IsPlainView);
            Assert.Equal(new[] { 28, 33 }, sprint.Backlogs.Select(b => b.Parent.Id));

            // Tapping the row by its title opens item 33.
            Phone.Execute("tap Write cache tests");
            Assert.Equal(33, _app.ViewModel<NewWorkItemPageViewModel>().WorkItem.Id);
        }

        [Fact]
        public void SprintFilterByAssigneeAndAnotherSprint()
        {
            var sprint = Open<SprintBacklogsPageViewModel>("SprintBacklogsPage");
            _app.Execute(sprint.FilterCommand);
            Phone.Execute("pick \"By assignees\" Sam Rivera");
            Phone.Execute("tap Apply");
            // The assignee filter leaves 33 and 29, in list order.
            Assert.Equal(new[] { 33, 29 }, sprint.Backlogs.Select(b => b.Parent.Id));

            _app.Execute(sprint.FilterCommand);
            Phone.Execute("pick \"By iterations\" Sprint 2");
            Phone.Execute("tap Apply");
            // Picking another sprint makes it the current iteration and loads its items.
            Assert.Equal("Sprint 2", sprint.CurrentIteration.Name);
            Assert.Contains(sprint.Backlogs, b => b.Parent.Id == 31);
            Assert.Contains("Verify startup crash fix", Phone.Render());

            // Back from the filter twice, a term is still searched once.
            var searches = 0;
            // Only changes to Backlogs are counted, and each one marks a completed search.
            sprint.PropertyChanged += (s, e) => searches += e.PropertyName == nameof(sprint.Backlogs) ? 1 : 0;
            _app.Act(() => sprint.Term = "crash");
            Until(() => searches > 0);
            // Waiting past the 300 ms delay and settling the UI lets any duplicate search happen
            // before the count is checked.
            Thread.Sleep(500);
            Phone.Settle();
            Assert.Equal(1, searches);
        }

        [Fact]
        public void SprintBacklogWithoutCurrentSprintIsEmptyAndSearches()
        {
            // Northwind Portal's only sprint has not started yet.
            _app.SignInToOverview();
            // In this organization the project has no started sprint, so there is no current
            // sprint.
            _app.ChangeOrganization("northwind-labs");
            Phone.Render();
            _app.OpenFromMenu("SprintBacklogsPage");
            var sprint = _app.ViewModel<SprintBacklogsPageViewModel>();

            // Without a current sprint the list is empty. A term still switches to the flat view,
            // and an empty term switches back to the tree.
            Assert.Empty(sprint.Backlogs);
            _app.Act(() => sprint.Term = "Partner");
            Until(() => sprint.IsPlainView);
            _app.Act(() => sprint.Term = "");
            Until(() => !sprint.IsPlainView);
            Assert.DoesNotContain(">> ", Phone.Render());
        }

        [Fact]
        public void TaskboardShowsTheSprintMovesAnItemAndOpensIt()
        {
            var taskboard = Open<TaskboardPageViewModel>("TaskboardPage");

            // The taskboard shows the current sprint, with one row per parent, and each row has
            // its own To Do, In Progress and Done columns.
            Assert.Equal("Sprint 3", taskboard.CurrentIteration.Name);
            var row = taskboard.Items.Single(i => i.ParentWorkItem.Id == 28);
            Assert.Equal(new[] { "To Do", "In Progress", "Done" }, row.Columns.Select(c => c.Name));
            Assert.Equal(new[] { 33 }, row.Columns[0].FilteredWorkItems.Select(w => w.Id));
            Assert.Contains("33 | Write cache tests | Sam Rivera | To Do", Phone.Render());

            // The drag writes the new state to the server and rebuilds the rows, which is why the
            // row is looked up again rather than reused.
            Phone.Execute("drag Write cache tests to In Progress");
            Assert.Equal("In Progress", State(33));
            row = taskboard.Items.Single(i => i.ParentWorkItem.Id == 28);
            Assert.Equal(new[] { 32, 33 }, row.Columns[1].FilteredWorkItems.Select(w => w.Id).OrderBy(i => i));
            Assert.Contains("33 | Write cache tests | Sam Rivera | In Progress", Phone.Render());

            // Dragging back puts item 33 back in To Do.
            Phone.Execute("drag Write cache tests to To Do");
            Assert.Equal("To Do", State(33));

            // Tapping the card by its title opens item 32.
            Phone.Execute("tap Local database schema");
            Assert.Equal(32, _app.ViewModel<NewWorkItemPageViewModel>().WorkItem.Id);
        }

        #region Helpers

        /// <summary>
        /// Signs in, opens the named page from the menu and returns that page's view model cast to
        /// T.
        /// </summary>
        private T Open<T>(string pageName)
        {
            _app.SignInToOverview();
            _app.OpenFromMenu(pageName);
            return _app.ViewModel<T>();
        }

        /// <summary>
        /// Runs one filter session: opens the popup, applies each pick in order and taps Apply. It
        /// then checks that the same backlog view model is still shown, not a new page.
        /// </summary>
        private void Filter(BacklogsPageViewModel backlog, params string[] picks)
        {
            _app.Execute(backlog.FilterCommand);
            foreach (var pick in picks)
                Phone.Execute(pick);
            Phone.Execute("tap Apply");
            Assert.Same(backlog, _app.ViewModel<BacklogsPageViewModel>());
        }

        /// <summary>
        /// Reads the state straight from the server API, blocking on the task, so a move is checked
        /// where it is stored rather than in the view model.
        /// </summary>
        private string State(int id) =>
            _app.WorkItemsApi.GetWorkItemById(id, ServerFixture.Organization).GetAwaiter().GetResult().Data.Fields.State;

        /// <summary>
        /// Searches run 300 ms after the last keystroke.
        /// </summary>
        private static void Until(Func<bool> condition)
        {
            // Checks the condition on the UI thread up to 50 times, pausing 100 ms and settling
            // the UI after each miss, which gives about five seconds. The final assert turns a
            // timeout into a failure.
            for (var i = 0; i < 50 && !Phone.Run(condition); i++)
            {
                Thread.Sleep(100);
                Phone.Settle();
            }
            Assert.True(Phone.Run(condition));
        }

        /// <summary>
        /// Searches depth-first: it returns the element itself if it is a T, otherwise the first
        /// match among its logical children in order, or null.
        /// </summary>
        private static T Find<T>(Element element) where T : Element =>
            element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(e => e != null);

        #endregion
    }
}
