// Stand-in for the work-tracking server: the in-memory state, seeded from seed.json at each start
// (the tokens it issued are kept in tokens.json beside it), and the rules every answer is computed by (work item patches, WIQL, search, board and taskboard columns).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace DevOpsServer;

/// <summary>An error answer: status code and the message put in the body.</summary>
public class HttpError(int code, string message) : Exception(message)
{
    public int Code { get; } = code;
}

class Rel { public string Type, Comment; public int To; }
class Item { public int Id, Rev; public JsonObject F = new(); public List<Rel> R = new(); public string TaskColumn; }
class Iter { public string Id, Name, Path; public DateTime Start, Finish; }
class Page { public int Id, Order; public string Path, Content; public List<Page> Sub = new(); }
class Col { public string Id, Name; public int Rank; public Dictionary<string, string> Map; }

class Proj
{
    public string Id, Name, Desc, TeamId, TeamName, Bugs, WikiId, OrgName;
    public JsonObject Process;
    public List<string> Members, Hidden;
    public List<Iter> Iters = new();
    public Page Wiki;
    public string Descriptor => "scp." + Convert.ToBase64String(Encoding.UTF8.GetBytes(Id)).TrimEnd('=');
}

class Store
{
    public static readonly string[] Cats = { "Proposed", "InProgress", "Resolved", "Completed" };
    public JsonObject Org, States, LinkTypes;
    public JsonArray Users, Processes;
    public string Avatar;
    public List<Proj> Projects = new();
    public List<JsonObject> Orgs = new();
    public SortedDictionary<int, Item> Items = new();
    public JsonArray Feedback = new();
    public HashSet<string> Codes = new(), Refresh = new();
    public Dictionary<string, DateTime> Access = new();
    readonly string _tokenFile;

    public Store(string file)
    {
        // The sessions granted by an earlier run stay valid, as with a real server.
        _tokenFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), "tokens.json");
        if (File.Exists(_tokenFile) && JsonNode.Parse(File.ReadAllText(_tokenFile)) is JsonObject kept)
        {
            Access = kept["access"].AsObject().ToDictionary(kv => kv.Key, kv => (DateTime)kv.Value);
            Refresh = kept["refresh"].AsArray().Select(t => (string)t).ToHashSet();
        }
        var seed = JsonNode.Parse(File.ReadAllText(file), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
        Org = seed["organization"].AsObject();
        Orgs.Add(Org);
        States = seed["states"].AsObject();
        LinkTypes = seed["linkTypes"].AsObject();
        Users = seed["users"].AsArray();
        Processes = seed["processes"].AsArray();
        Avatar = (string)seed["avatar"];
        var today = DateTime.UtcNow.Date;
        var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
        int pageId = 0;
        foreach (var pj in seed["projects"].AsArray())
        {
            var t = pj["team"];
            var p = new Proj
            {
                Id = (string)pj["id"], Name = (string)pj["name"], Desc = (string)pj["description"],
                Process = Processes.First(x => (string)x["name"] == (string)pj["process"]).AsObject(),
                TeamId = (string)t["id"], TeamName = (string)t["name"], Bugs = (string)t["bugsBehavior"],
                Hidden = t["hiddenLevels"].AsArray().Select(x => (string)x).ToList(),
                Members = pj["members"].AsArray().Select(x => (string)x).ToList(),
                WikiId = (string)pj["wiki"]["id"]
            };
            // A project of another organization names it; the others belong to the first.
            var org = Orgs.FirstOrDefault(o => (string)o["name"] == (string)pj["organization"]?["name"]) ?? pj["organization"]?.AsObject() ?? Org;
            if (!Orgs.Contains(org)) Orgs.Add(org);
            p.OrgName = (string)org["name"];
            foreach (var i in pj["iterations"].AsArray())
            {
                var start = monday.AddDays(14 * (int)i["offset"]);
                p.Iters.Add(new Iter { Id = (string)i["id"], Name = (string)i["name"], Path = p.Name + "\\" + (string)i["name"], Start = start, Finish = start.AddDays(11) });
            }
            Page MakePage(JsonNode n, string parent, int order) => new Page
            {
                Id = ++pageId, Order = order, Path = parent + "/" + (string)n["name"], Content = (string)n["content"],
                Sub = (n["pages"]?.AsArray() ?? new JsonArray()).Select((c, k) => MakePage(c, parent + "/" + (string)n["name"], k)).ToList()
            };
            p.Wiki = new Page { Id = ++pageId, Path = "/", Content = "", Sub = pj["wiki"]["pages"].AsArray().Select((c, k) => MakePage(c, "", k)).ToList() };
            Projects.Add(p);
            var created = DateTime.UtcNow.AddDays(-30).ToString("o");
            foreach (var s in pj["items"].AsArray())
            {
                var f = new JsonObject
                {
                    ["System.AreaPath"] = p.Name, ["System.TeamProject"] = p.Name,
                    ["System.IterationPath"] = s["iteration"] is JsonNode it ? p.Name + "\\" + (string)it : p.Name,
                    ["System.WorkItemType"] = (string)s["type"], ["System.State"] = (string)s["state"], ["System.Reason"] = (string)s["state"],
                    ["System.CreatedDate"] = created, ["System.ChangedDate"] = created, ["System.Title"] = (string)s["title"],
                    ["System.CreatedBy"] = Identity(Users[0]), ["System.ChangedBy"] = Identity(Users[0])
                };
                if (s["assignedTo"] is JsonNode a) f["System.AssignedTo"] = Norm("System.AssignedTo", a);
                if (s["tags"] is JsonNode tg) f["System.Tags"] = tg.DeepClone();
                if (s["description"] is JsonNode d) f["System.Description"] = d.DeepClone();
                foreach (var kv in s["fields"]?.AsObject() ?? new JsonObject()) f[kv.Key] = Norm(kv.Key, kv.Value);
                var item = new Item { Id = (int)s["id"], Rev = 1, F = f };
                f["System.Id"] = item.Id;
                f["System.Rev"] = 1;
                Items[item.Id] = item;
                SyncColumns(p, item);
            }
            foreach (var s in pj["items"].AsArray().Where(s => s["parent"] != null))
                Link(Items[(int)s["id"]], "System.LinkTypes.Hierarchy-Reverse", (int)s["parent"], null);
        }
    }

    /// <summary>Writes the access tokens that have not expired, with their expiry, and the refresh tokens not used up.</summary>
    public void SaveTokens() => File.WriteAllText(_tokenFile, new JsonObject
    {
        ["access"] = new JsonObject(Access.Where(kv => kv.Value > DateTime.UtcNow).Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)kv.Value))),
        ["refresh"] = new JsonArray(Refresh.Select(t => (JsonNode)t).ToArray())
    }.ToJsonString());

    #region Lookups

    public static string Token() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
    public static string Guid(string s) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToString();
    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    public Proj Project(string nameOrId) =>
        Projects.FirstOrDefault(p => Eq(p.Name, nameOrId) || Eq(p.Id, nameOrId)) ?? throw new HttpError(404, $"TF200016: The following project does not exist: {nameOrId}.");

    public Proj ProjectOf(Item i) => Project((string)i.F["System.TeamProject"]);

    public Item Get(int id) => Items.GetValueOrDefault(id) ?? throw new HttpError(404, $"TF401232: Work item {id} does not exist, or you do not have permissions to read it.");

    public JsonObject Identity(JsonNode u) => new()
    {
        ["displayName"] = (string)u["displayName"], ["id"] = (string)u["originId"], ["uniqueName"] = (string)u["mailAddress"],
        ["descriptor"] = (string)u["descriptor"], ["imageUrl"] = "/_apis/GraphProfile/MemberAvatars/" + (string)u["descriptor"]
    };

    public IEnumerable<JsonNode> MembersOf(Proj p) => Users.Where(u => p.Members.Any(m => Eq(m, (string)u["mailAddress"])));

    public JsonObject Type(Proj p, string name) => p.Process["types"].AsArray().FirstOrDefault(t => Eq((string)t["name"], name))?.AsObject();

    public IEnumerable<string> StatesOf(JsonObject type) => type?["states"].AsArray().Select(s => (string)s) ?? Enumerable.Empty<string>();

    public string Category(string state) => state != null && States[state] is JsonNode s ? (string)s[1] : null;

    public IEnumerable<JsonObject> Levels(Proj p) => p.Process["levels"].AsArray().Select(l => l.AsObject());

    bool HasBug(Proj p, string behavior) => p.Bugs == behavior && Type(p, "Bug") != null;

    public List<string> LevelTypes(Proj p, JsonObject level) =>
        level["types"].AsArray().Select(t => (string)t).Concat((string)level["id"] == "Microsoft.RequirementCategory" && HasBug(p, "asRequirements") ? new[] { "Bug" } : new string[0]).ToList();

    public List<string> TaskTypes(Proj p) => p.Process["taskTypes"].AsArray().Select(t => (string)t).Concat(HasBug(p, "asTasks") ? new[] { "Bug" } : new string[0]).ToList();

    public Iter Iteration(Proj p, string id) => p.Iters.FirstOrDefault(i => Eq(i.Id, id) || Eq(i.Name, id)) ?? throw new HttpError(404, $"VS402870: Iteration {id} does not exist.");

    public IEnumerable<Item> InIteration(Iter it) => Items.Values.Where(i => Eq((string)i.F["System.IterationPath"], it.Path));

    #endregion

    #region Columns

    /// <summary>
    /// One column per state category (Proposed, InProgress, Resolved, Completed), named after the
    /// first type's state of that category; each type maps to its own state of the category.
    /// </summary>
    public List<Col> Columns(Proj p, List<string> types, string key)
    {
        var first = Type(p, types[0]);
        return Cats.Select((c, r) => (r, name: StatesOf(first).FirstOrDefault(s => Category(s) == c))).Where(x => x.name != null)
            .Select(x => new Col
            {
                Id = Guid(p.Id + key + x.name), Name = x.name, Rank = x.r,
                Map = types.Select(t => (t, s: StatesOf(Type(p, t)).FirstOrDefault(s => Category(s) == Cats[x.r]))).Where(m => m.s != null).ToDictionary(m => m.t, m => m.s)
            }).ToList();
    }

    public List<Col> TaskColumns(Proj p) => Columns(p, TaskTypes(p), "taskboard");

    /// <summary>The column an item in this state stands in: its category's column, else the nearest earlier one.</summary>
    public Col ColumnOf(List<Col> cols, string state)
    {
        int rank = Array.IndexOf(Cats, Category(state));
        return rank < 0 ? null : cols.LastOrDefault(c => c.Rank <= rank) ?? cols.FirstOrDefault();
    }

    public JsonObject LevelOf(Proj p, string type) => Levels(p).FirstOrDefault(l => LevelTypes(p, l).Contains(type));

    void SyncColumns(Proj p, Item i)
    {
        string type = (string)i.F["System.WorkItemType"], state = (string)i.F["System.State"];
        if (LevelOf(p, type) is JsonObject level && ColumnOf(Columns(p, LevelTypes(p, level), (string)level["id"]), state) is Col c)
            i.F["System.BoardColumn"] = c.Name;
        if (TaskTypes(p).Contains(type))
            i.TaskColumn = ColumnOf(TaskColumns(p), state)?.Name;
    }

    #endregion

    #region Work items

    /// <summary>
    /// Identity fields may come as objects or strings; a known member becomes that member's
    /// identity, an empty object or string clears the field (null).
    /// </summary>
    public JsonNode Norm(string field, JsonNode v)
    {
        if (v == null || !Regex.IsMatch(field, @"(By|To|As|Attendee\d|Expert\d)$")) return v?.DeepClone();
        var o = v as JsonObject;
        var keys = (o == null ? new[] { v.ToString() } : new[] { "id", "descriptor", "uniqueName", "displayName" }.Select(k => o[k]?.ToString()))
            .Where(k => !string.IsNullOrEmpty(k)).ToList();
        if (keys.Count == 0) return null;
        var u = Users.FirstOrDefault(u => keys.Any(k => k == (string)u["originId"] || k == (string)u["descriptor"] || Eq(k, (string)u["displayName"])
            || Eq(k, (string)u["mailAddress"]) || k.Contains("<" + (string)u["mailAddress"] + ">", StringComparison.OrdinalIgnoreCase)));
        return u != null ? Identity(u) : o?.DeepClone() ?? new JsonObject { ["displayName"] = keys[0], ["uniqueName"] = keys[0] };
    }

    static string Reverse(string rel) => rel.EndsWith("-Forward") ? rel[..^8] + "-Reverse" : rel.EndsWith("-Reverse") ? rel[..^8] + "-Forward" : rel;

    public string LinkName(string rel) => (string)LinkTypes[rel] ?? rel;

    void Link(Item from, string rel, int to, string comment)
    {
        from.R.Add(new Rel { Type = rel, To = to, Comment = comment });
        if (Items.TryGetValue(to, out var other) && LinkTypes.ContainsKey(rel))
            other.R.Add(new Rel { Type = Reverse(rel), To = from.Id });
    }

    void Unlink(Item from, Rel r)
    {
        from.R.Remove(r);
        if (Items.TryGetValue(r.To, out var other))
            other.R.RemoveAll(x => x.To == from.Id && x.Type == Reverse(r.Type));
    }

    bool HasParent(Item i, IEnumerable<Rel> rels = null) => (rels ?? i.R).Any(r => r.Type == "System.LinkTypes.Hierarchy-Reverse");

    /// <summary>
    /// Applies JSON-patch operations to a copy of the item (a new one when item is null), checks
    /// the result and only then stores it, with reverse links on the linked items.
    /// </summary>
    public Item Patch(Proj p, Item item, string type, JsonArray ops)
    {
        var f = (JsonObject)(item?.F.DeepClone() ?? new JsonObject());
        var rels = item?.R.ToList() ?? new List<Rel>();
        var added = new List<Rel>();
        var removed = new List<Rel>();
        foreach (var op in ops ?? throw new HttpError(400, "A JSON patch document is required."))
        {
            string o = (string)op["op"], path = (string)op["path"] ?? "";
            var value = op["value"];
            if (path.StartsWith("/fields/") && o is "add" or "replace" or "remove" or "test")
            {
                var name = path[8..];
                // A test operation is skipped without comparing its value, so it never makes a
                // patch fail; under JSON Patch, a test whose value differs fails the whole
                // document and nothing is applied.
                if (o == "test") continue;
                if (o == "remove" || Norm(name, value) is not JsonNode v) f.Remove(name);
                else f[name] = name == "System.Tags" ? string.Join("; ", v.ToString().Split(';').Select(t => t.Trim()).Where(t => t != "")) : v;
                // A field set to an empty text is cleared, so answers leave it out as the service does.
                if (f[name] is JsonValue e && e.ToString() == "") f.Remove(name);
            }
            else if (path == "/relations/-" && o == "add")
            {
                var url = (string)value?["url"] ?? "";
                if (!int.TryParse(url.TrimEnd('/').Split('/').Last(), out var to) || !Items.ContainsKey(to))
                    throw new HttpError(400, $"TF401232: Work item {url.Split('/').Last()} does not exist.");
                var r = new Rel { Type = (string)value["rel"], To = to, Comment = (string)value["attributes"]?["comment"] };
                if (rels.Any(x => x.Type == r.Type && x.To == to) || to == item?.Id)
                    throw new HttpError(400, $"TF201035: The link to work item {to} already exists or points to the item itself.");
                if (r.Type == "System.LinkTypes.Hierarchy-Forward" && HasParent(Items[to]) && !removed.Any(x => x.To == to))
                    throw new HttpError(400, $"TF201036: Work item {to} already has a parent.");
                rels.Add(r);
                added.Add(r);
            }
            else if (path.StartsWith("/relations/") && o == "remove" && int.TryParse(path[11..], out var idx))
            {
                if (idx < 0 || idx >= rels.Count) throw new HttpError(400, $"Relation index {idx} is out of range.");
                removed.Add(rels[idx]);
                rels.RemoveAt(idx);
            }
            else throw new HttpError(400, $"The operation '{o}' on '{path}' is not supported.");
        }
        var typeObj = Type(p, type);
        if (item == null)
        {
            f["System.State"] ??= StatesOf(typeObj).First();
            f["System.AreaPath"] ??= p.Name;
            f["System.IterationPath"] ??= p.Name;
        }
        if (string.IsNullOrWhiteSpace((string)f["System.Title"]))
            throw new HttpError(400, "TF401320: Rule Error for field Title. Error code: Required, HasValues, LimitedToValues, AllowsOldValue, InvalidEmpty.");
        var state = (string)f["System.State"];
        if (!StatesOf(typeObj).Contains(state))
            throw new HttpError(400, $"TF401320: Rule Error for field State. The value '{state}' is not in the list of supported values for {type}.");
        if (rels.Count(r => r.Type == "System.LinkTypes.Hierarchy-Reverse") > 1)
            throw new HttpError(400, "TF201036: A work item can have only one parent.");

        var now = DateTime.UtcNow.ToString("o");
        // Every creation and change is credited to the first seeded user, whoever sends the
        // request, unlike the real service, which records the signed-in caller in the changed-by
        // and created-by fields.
        var by = Identity(Users[0]);
        if (item == null)
        {
            item = new Item { Id = Items.Count == 0 ? 1 : Items.Keys.Max() + 1 };
            f["System.WorkItemType"] = (string)typeObj["name"];
            f["System.TeamProject"] = p.Name;
            f["System.CreatedDate"] = now;
            f["System.CreatedBy"] = by.DeepClone();
            Items[item.Id] = item;
        }
        if ((string)item.F["System.State"] != state) f["System.Reason"] = item.Rev == 0 ? "New" : "Moved to state " + state;
        item.Rev++;
        f["System.Id"] = item.Id;
        f["System.Rev"] = item.Rev;
        f["System.ChangedDate"] = now;
        f["System.ChangedBy"] = by;
        item.F = f;
        foreach (var r in removed) Unlink(item, r);
        item.R = rels.Except(added).ToList();
        foreach (var r in added) Link(item, r.Type, r.To, r.Comment);
        SyncColumns(p, item);
        return item;
    }

    public void Delete(Item i)
    {
        // Deletion here is final: the item and the links at both ends are dropped, with no recycle
        // bin, whereas the service by default moves a deleted work item to its recycle bin, from
        // which it can be restored.
        foreach (var r in i.R.ToList()) Unlink(i, r);
        Items.Remove(i.Id);
    }

    public string Str(Item i, string field)
    {
        if (Eq(field, "System.Id")) return i.Id.ToString();
        var v = i.F.FirstOrDefault(kv => Eq(kv.Key, field)).Value;
        return v is JsonObject o ? (string)o["displayName"] : v?.ToString() ?? "";
    }

    #endregion

    #region Queries

    /// <summary>
    /// Evaluates the WHERE clause of a flat WIQL query: [Field] = / &lt;&gt; 'literal' terms joined by
    /// and / or, with parentheses and not. A field without a dot is a System field ([State]).
    /// </summary>
    public IEnumerable<Item> Wiql(string query)
    {
        // Only the WHERE clause is read: the selected fields are ignored and any ORDER BY is
        // dropped, so matches come back in id order (the key order of Items). WIQL on the service
        // sorts by the ORDER BY clause.
        var m = Regex.Match(query ?? "", @"\bwhere\b(.*?)(\border\s+by\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        if (!m.Success) return Items.Values;
        var tokens = Regex.Matches(m.Groups[1].Value, @"\[[^\]]+\]|'(?:[^']|'')*'|<>|[=()]|[^\s=<>()']+").Select(x => x.Value).ToList();
        int pos = 0;
        string Next() => pos < tokens.Count ? tokens[pos++] : throw new HttpError(400, "TF51005: The query is incomplete.");
        bool Peek(string w) => pos < tokens.Count && Eq(tokens[pos], w);
        Func<Item, bool> Or()
        {
            var left = And();
            while (Peek("or")) { pos++; var l = left; var r = And(); left = i => l(i) || r(i); }
            return left;
        }
        Func<Item, bool> And()
        {
            var left = Atom();
            while (Peek("and")) { pos++; var l = left; var r = Atom(); left = i => l(i) && r(i); }
            return left;
        }
        Func<Item, bool> Atom()
        {
            var t = Next();
            if (t == "(") { var inner = Or(); if (Next() != ")") throw new HttpError(400, "TF51006: Expected ')'."); return inner; }
            if (Eq(t, "not")) { var a = Atom(); return i => !a(i); }
            if (!t.StartsWith("[")) throw new HttpError(400, $"TF51006: Unexpected '{t}' in the query.");
            var field = t.Trim('[', ']');
            if (!field.Contains('.')) field = "System." + field;
            var op = Next();
            var lit = Next();
            lit = lit.StartsWith("'") ? lit[1..^1].Replace("''", "'") : lit;
            if (op == "=") return i => Eq(Str(i, field), lit);
            if (op == "<>") return i => !Eq(Str(i, field), lit);
            // Only = and <> are supported, and both compare the text without regard to case. WIQL
            // on the service also has operators such as <, >, Contains, In and Under, and those
            // fail here with this error. A macro such as @Me is taken as a plain literal and
            // compared as text.
            throw new HttpError(400, $"TF51006: The operator '{op}' is not supported.");
        }
        var pred = Or();
        if (pos < tokens.Count) throw new HttpError(400, $"TF51006: Unexpected '{tokens[pos]}' in the query.");
        return Items.Values.Where(pred).ToList();
    }

    /// <summary>
    /// Work item search in one project: text in the title or the id (the project name, empty or
    /// "*" means every item), field filters, one sort clause (by id when no field), $skip/$top.
    /// </summary>
    public (int total, List<Item> page) Search(Proj p, JsonNode body)
    {
        var text = ((string)body?["searchText"] ?? "").Trim();
        var all = text == "" || text == "*" || Eq(text, p.Name);
        // The text is matched only against the title or the exact id, not against other fields
        // such as the description, as the service's full-text search does.
        var items = Items.Values.Where(i => Eq((string)i.F["System.TeamProject"], p.Name)
            && (all || Str(i, "System.Title").Contains(text, StringComparison.OrdinalIgnoreCase) || i.Id.ToString() == text));
        foreach (var kv in body?["filters"]?.AsObject() ?? new JsonObject())
        {
            var values = (kv.Value as JsonArray)?.Select(v => v?.ToString()).ToList();
            if (values?.Count > 0) items = items.Where(i => values.Any(v => Eq(v, Str(i, kv.Key)))).ToList();
        }
        var order = body?["$orderBy"]?.AsArray().FirstOrDefault();
        var field = (string)order?["field"];
        var desc = Eq((string)order?["sortOrder"], "DESC");
        var sorted = string.IsNullOrEmpty(field) || Eq(field, "System.Id")
            ? (desc ? items.OrderByDescending(i => i.Id) : items.OrderBy(i => i.Id))
            : (desc ? items.OrderByDescending(i => Str(i, field)) : items.OrderBy(i => Str(i, field))).ThenBy(i => i.Id);
        var list = sorted.ToList();
        int skip = (int?)body?["$skip"] ?? 0, top = (int?)body?["$top"] ?? 100;
        return (list.Count, list.Skip(skip).Take(top).ToList());
    }

    public Page FindPage(Page root, string path) =>
        Eq(root.Path.TrimEnd('/'), path.TrimEnd('/')) ? root : root.Sub.Select(s => FindPage(s, path)).FirstOrDefault(x => x != null);

    #endregion
}
