using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Models.UiModels;
using Xunit;
using Xunit.Abstractions;

namespace LantaTix.Tests
{
    [Collection("App")]
    public class BoardsTests
    {
        private readonly ServerFixture _server;
        private readonly ITestOutputHelper _out;
        public BoardsTests(ServerFixture server, ITestOutputHelper o) { _server = server; _out = o; }

        [Fact]
        public async Task Scratch()
        {
            await _server.UseProject("Contoso Mobile");
            var r = await _server.Backlogs.GetBacklogsItems(ServerFixture.Organization, "Contoso Mobile", "4d8f2a6c-9e1b-4c37-8a05-e6b3d9f2c71a", "Microsoft.EpicCategory");
            foreach (var w in r.Data) foreach (var l in w.Links ?? new System.Collections.ObjectModel.ObservableCollection<LinkUiModel>()) _out.WriteLine($"{w.Id} {l.RelationType?.RelationType} {l.Uri} {l.LinkedWorkItem?.Id}");
            var r2 = await _server.WorkItems.GetWorkItemsWithLinks(new[] { "26", "27" }, ServerFixture.Organization);
            _out.WriteLine($"code {r2.Code}");
            foreach (var w in r2.Data) foreach (var l in w.Links) _out.WriteLine($"{w.Id} {l.RelationType?.RelationType} {l.Uri} {l.LinkedWorkItem?.Id}");
            var items = r.Data.Select(x => new BacklogItemUiModel { ParentWorkItem = x });
            var res = await _server.Backlogs.SearchBacklogItem(items, "Mob", (w, t) => { _out.WriteLine($"pred {w?.Id}"); return w != null && w.Title.Value.Contains(t); }, ServerFixture.Organization);
            _out.WriteLine(string.Join(",", res.Select(x => x.ParentWorkItem.Id)));
        }
    }
}
