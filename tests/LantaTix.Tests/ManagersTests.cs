/*
 * Calls the program's managers for projects, work items, boards, backlogs, iterations and the
 * wiki, plus the request layer, directly through the shared ServerFixture against the seeded
 * server. Reads use the Fabrikam project and expect exact ids and names from the seed. Writes go
 * to the Contoso project so those expectations hold. UseProject returns a project with its
 * details, which project-scoped calls rely on. The last test changes the stored token and the
 * connectivity flag and restores both in finally blocks, because the fixture is shared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using Xamarin.Essentials;
using Xunit;

namespace LantaTix.Tests
{
    /// <summary>
    /// The program's managers and mappers against the stand-in server (seed.json). Fabrikam Web is
    /// only read; changes go to Contoso Mobile.
    /// </summary>
    [Collection("App")]
    public class ManagersTests
    {
        private const string Org = ServerFixture.Organization;
        private const string Fabrikam = "Fabrikam Web";
        private const string Contoso = "Contoso Mobile";
        /// <summary>
        /// This is the team id the Fabrikam details report as default; board, backlog and iteration
        /// calls take it.
        /// </summary>
        private const string FabrikamTeam = "f3a9c2d1-7b64-4e08-a5d2-91c7e0b8f4a2";

        private readonly ServerFixture _server;

        public ManagersTests(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Ids are sorted ascending, so the asserts do not depend on the order the server returns
        /// items in.
        /// </summary>
        private static int[] Ids(IEnumerable<WorkItemUiModel> items) => items.Select(i => i.Id).OrderBy(i => i).ToArray();

        [Fact]
        public async Task ProjectDetails_OfTheAgileProject()
        {
            // The project is looked up by name to get the object GetProjectDetails takes.
            var project = (await _server.Projects.GetProjects(Org)).Data.Single(p => p.Name == Fabrikam);

            var response = await _server.Projects.GetProjectDetails(project, Org);

            Assert.True(response.Success);
            var details = response.Data;
            // The Agile process gives Features and UserStories as backlog levels and a Story type
            // whose states include Resolved. The counts are those of the seed.
            Assert.Equal(ProjectProcessType.Agile, details.ProjectProcessType);
            Assert.Equal(FabrikamTeam, details.DefaultTeamId);
            Assert.Equal(new[] { "Alex Morgan", "Jamie Lee", "Priya Shah", "Sam Rivera" }, details.MembersList.Select(m => m.DisplayName).OrderBy(n => n));
            Assert.Equal(24, details.NumberOfCreatedWorkItems);
            Assert.Equal(5, details.NumberOfCompletedWorkItems);
            Assert.Equal(new[] { BacklogCategory.Features, BacklogCategory.UserStories }, details.SupportedBacklogCategories);
            Assert.Contains(details.SupportedWorkItemsTypesModels, t => t.Type == WorkItemType.Story && t.SupportedStates.Any(s => s.Name == "Resolved"));
        }

        [Fact]
        public async Task CreateWorkItem_ReadsBackAsDrafted()
        {
            var project = await _server.UseProject(Contoso);
            var details = project.ProjectDetails;
            // The draft as the type popup and the new work item page build it.
            var type = details.SupportedWorkItemsTypesModels.Single(t => t.Type == WorkItemType.ProductBacklogItem);
            // The state is the first one in the Proposed category, so it reads back below under
            // the name New.
            var draft = new WorkItemUiModel
            {
                TypeModel = type,
                StateModel = type.SupportedStates.FirstOrDefault(s => s.Category == WorkItemCategory.Proposed),
                AreaPath = project.Name,
                Tags = new ObservableRangeCollection<string> { "offline", "ux" },
            };
            draft.Priority = draft.AvailablePriorities[1];
            // Title is given a value only after InitValidatableFields has run.
            draft.InitValidatableFields();
            draft.Title.Value = "Show cached data banner";
            draft.AssignedTo = details.MembersList.Single(m => m.DisplayName == "Sam Rivera");

            var created = await _server.WorkItems.CreateWorkItem(draft, Org, project.Name);
            // If creation fails, the response message becomes the failure text.
            Assert.True(created.Success, created.Message);

            // Reading the item back by id checks what the server stored, not what the create
            // response says.
            var item = (await _server.WorkItems.GetWorkItemsWithLinks(new[] { created.Data.Id.ToString() }, Org)).Data.Single();
            Assert.Equal("Show cached data banner", item.Title.Value);
            Assert.Equal("New", item.State);
            Assert.Equal(WorkItemType.ProductBacklogItem, item.TypeModel.Type);
            Assert.Equal("Sam Rivera", item.AssignedTo.DisplayName);
            // Each tag is trimmed before comparing, so spacing around stored tags does not matter.
            Assert.Equal(new[] { "offline", "ux" }, item.Tags.Select(t => t.Trim()));
        }

        [Fact]
        public async Task UpdateWorkItem_AddsAndRemovesLinks()
        {
            var project = await _server.UseProject(Contoso);
            var item = (await _server.WorkItems.GetWorkItemsWithLinks(new[] { "30" }, Org)).Data.Single();
            // Links numbered as the work item page numbers them; item 30's only link is its parent 27.
            var parent = (await _server.WorkItems.GetWorkItemLinks(Org, item.Id)).Data.Single();
            Assert.Equal(27, parent.LinkedWorkItem.Id);
            // LinkIndex 0 with Remove set marks the existing parent link for deletion.
            parent.LinkIndex = 0;
            parent.Remove = true;
            // The new link carries no Remove flag, so it is added. It is a Related link to item
            // 35, with the relation type taken from the server's link types.
            var related = new LinkUiModel
            {
                RelationType = (await _server.WorkItems.GetLinkTypes(Org)).Data.First(t => t.RelationType == WorkItemRelationTypeEnum.Related),
                LinkedWorkItem = (await _server.WorkItems.GetWorkItemsWithLinks(new[] { "35" }, Org)).Data.Single()
            };
            item.Title.Value = "Notification settings page";

            // The addition and the removal go in one list. Afterwards the only link left is the
            // Related one to 35.
            var updated = await _server.WorkItems.UpdateWorkItem(item, Org, project.Name, new[] { related, parent });
            Assert.True(updated.Success, updated.Message);

            var after = (await _server.WorkItems.GetWorkItemsWithLinks(new[] { "30" }, Org)).Data.Single();
            Assert.Equal("Notification settings page", after.Title.Value);
            var link = Assert.Single(after.Links);
            Assert.Equal(WorkItemRelationTypeEnum.Related, link.RelationType.RelationType);
            Assert.Equal(35, link.LinkedWorkItem.Id);
        }

        [Fact]
        public async Task BoardContent_ColumnsWithTheirCards()
        {
            await _server.UseProject(Fabrikam);
            // Boards are listed per backlog level. The Stories board is chosen by the name that
            // the UserStories level maps to.
            var boards = await _server.Boards.GetBoards(Org, Fabrikam, FabrikamTeam);
            Assert.Equal(new[] { "Features", "Stories" }, boards.Select(b => b.Name));
            var filter = new BoardFilterOptionsModel
            {
                BoardId = boards.Single(b => b.Name == BacklogCategory.UserStories.BacklogCategoryToString()).Id,
                BacklogCategory = BacklogCategory.UserStories,
                Type = WorkItemType.Story
            };

            // Columns come back in board order, each holding the cards in that state.
            var columns = await _server.Boards.GetBoardContent(Org, Fabrikam, FabrikamTeam, filter);

            Assert.Equal(new[] { "New", "Active", "Resolved", "Closed" }, columns.Select(c => c.Name));
            Assert.Equal(new[] { 5, 8, 18, 19 }, Ids(columns[0].AllWorkItems));
            Assert.Equal(new[] { 4, 24 }, Ids(columns[1].AllWorkItems));
            Assert.Equal(new[] { 7 }, Ids(columns[2].AllWorkItems));
            Assert.Equal(new[] { 6 }, Ids(columns[3].AllWorkItems));
        }

        [Fact]
        public async Task BacklogItems_WithParentsAndChildren()
        {
            await _server.UseProject(Fabrikam);

            // The Features level is requested by its category key, and each item comes with its
            // parent and child links.
            var response = await _server.Backlogs.GetBacklogsItems(Org, Fabrikam, FabrikamTeam, BacklogCategory.Features.BacklogCategoryToBacklogCategoryKey());

            Assert.True(response.Success);
            var features = response.Data.ToDictionary(i => i.Id);
            Assert.Equal(new[] { 2, 3, 23 }, features.Keys.OrderBy(i => i));
            // Returns the sorted ids of one feature's links of the given relation type.
            int[] Linked(int id, WorkItemRelationTypeEnum type) => Ids(features[id].Links.Where(l => l.RelationType.RelationType == type).Select(l => l.LinkedWorkItem));
            Assert.Equal(new[] { 1 }, Linked(2, WorkItemRelationTypeEnum.Parent));
            Assert.Equal(new[] { 4, 5, 6 }, Linked(2, WorkItemRelationTypeEnum.Child));
            Assert.Equal(new[] { 7, 8, 18 }, Linked(3, WorkItemRelationTypeEnum.Child));
            Assert.Equal(new[] { 24 }, Linked(23, WorkItemRelationTypeEnum.Child));
            Assert.Equal("Checkout", features[3].Title.Value);
        }

        [Fact]
        public async Task SprintWorkItems_OfTheCurrentSprint()
        {
            await _server.UseProject(Fabrikam);
            // Takes the single iteration marked Current; Single fails if there is none or more
            // than one.
            var sprint = (await _server.Iterations.GetIterations(Org, Fabrikam, FabrikamTeam)).Data.Single(i => i.SprintStatus == SprintStatusEnum.Current);
            Assert.Equal("Sprint 2", sprint.Name);

            var response = await _server.Iterations.GetIterationWorkItems(Org, Fabrikam, FabrikamTeam, sprint.Id,
                new WorkItemRevisionsFilterOptions { Expand = WorkItemExpandParameterEnum.All });

            Assert.True(response.Success);
            // Groups map each parent id to its sorted child ids. A -1 key holds item 14, and
            // parent 15 appears with no children.
            var groups = response.Data.ToDictionary(g => g.Parent.Id, g => Ids(g.Children));
            Assert.Equal(new[] { -1, 4, 7, 15, 24 }, groups.Keys.OrderBy(i => i));
            Assert.Equal(new[] { 9, 10 }, groups[4]);
            Assert.Equal(new[] { 11, 12 }, groups[7]);
            Assert.Equal(new[] { 14 }, groups[-1]);
            Assert.Empty(groups[15]);
        }

        [Fact]
        public async Task Wiki_PageTreeAndOnePage()
        {
            var project = await _server.UseProject(Fabrikam);
            // The project has one wiki, and its id scopes the page calls.
            var wikiId = (await _server.Wiki.GetWiki(Org, project.Id)).Items.Single().Id;

            var pages = await _server.Wiki.GetPagesOfWiki(Org, project.Id, wikiId);

            // Children nest under their parent's path, and LevelCounter counts depth from 0 at the
            // top. A page without children has null Children, not an empty list.
            Assert.Equal(new[] { "/Home", "/Release Notes" }, pages.Select(p => p.Path));
            var home = pages[0];
            Assert.Equal(new[] { "/Home/Getting Started", "/Home/Architecture" }, home.Children.Select(p => p.Path));
            var frontend = home.Children[1].Children[0];
            Assert.Equal(("/Home/Architecture/Frontend", 2), (frontend.Path, frontend.LevelCounter));
            Assert.Null(pages[1].Children);

            // Fetches a page by its path, including its markdown content.
            var page = await _server.Wiki.GetWikiPage(Org, project.Id, wikiId, home.Children[0].Path);
            Assert.StartsWith("## Getting started\n\n1. Clone the repository", page.Content);
        }

        [Fact]
        public async Task Requests_ReportUnauthorizedNotFoundAndNoInternet()
        {
            // An invalid token: the server answers 401.
            var token = await _server.TokenService.GetToken();
            try
            {
                await _server.SecureStorage.Add("token", "not-a-token");
                // With the bad token stored, the request is sent with it and comes back
                // Unauthorized.
                Assert.Equal(ResponseCode.Unauthorized, (await _server.WorkItemsApi.GetWorkItemById(4, Org)).Code);
            }
            finally
            {
                await _server.SecureStorage.Add("token", token);
            }

            // An unknown id maps to NotFound, and the server's message is kept.
            var missing = await _server.WorkItemsApi.GetWorkItemById(99999, Org);
            Assert.Equal(ResponseCode.NotFound, missing.Code);
            Assert.Contains("Work item 99999 does not exist", missing.Message);

            // Offline: the request stops before it is sent, though the server would answer.
            try
            {
                Connectivity.NetworkAccess = NetworkAccess.None;
                var offline = await _server.WorkItemsApi.GetWorkItemById(4, Org);
                Assert.Equal(ResponseCode.NoInternetConnectionError, offline.Code);
                Assert.Null(offline.Data);
            }
            finally
            {
                // Restored in finally so a failing assert cannot leave the shared app offline. The
                // final call shows that requests succeed again.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
            Assert.True((await _server.WorkItemsApi.GetWorkItemById(4, Org)).Success);
        }
    }
}
