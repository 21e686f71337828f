// Stand-in for the work-tracking server: the host, the sign-in endpoints and the REST routes the
// client calls. Requests of every real host arrive here, so routing looks at the path only.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace DevOpsServer;

/// <summary>
/// Builds or starts the server. Each build reads seed.json afresh, so every start has fresh state.
/// Tests: <c>var app = DevOpsServerHost.Start("http://127.0.0.1:0"); var url = app.Address();</c>
/// and <c>await app.StopAsync()</c> at the end.
/// </summary>
public static class DevOpsServerHost
{
    public static WebApplication Build(string[] args, string seedFile = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var app = builder.Build();
        var store = new Store(seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        app.Run(c => Handle(c, store));
        return app;
    }

    /// <summary>Starts on the given loopback URL (port 0 picks a free port) and returns the running app.</summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0", string seedFile = null)
    {
        var app = Build(new[] { "--urls", url }, seedFile);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    /// <summary>The address the server is bound to, e.g. http://127.0.0.1:51234.</summary>
    public static string Address(this WebApplication app) => app.Urls.First();

    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    static async Task Handle(HttpContext h, Store s)
    {
        var c = new Ctx { H = h, S = s, Base = $"{h.Request.Scheme}://{h.Request.Host}", Org = (string)s.Org["name"] };
        IResult result;
        try
        {
            if (h.Request.HasFormContentType && h.Request.Path.StartsWithSegments("/oauth2")) c.Form = await h.Request.ReadFormAsync();
            else
            {
                var text = await new StreamReader(h.Request.Body).ReadToEndAsync();
                try { c.Body = text.Trim() == "" ? null : JsonNode.Parse(text); }
                catch (Exception) { throw new HttpError(400, "The request body is not valid JSON."); }
            }
            lock (s) result = Dispatch(c);
        }
        catch (Exception e)
        {
            var error = new JsonObject { ["message"] = e.Message };
            if (c.Form != null) error["error"] = "invalid_grant";
            result = Results.Json(error, statusCode: (e as HttpError)?.Code ?? 500);
        }
        await result.ExecuteAsync(h);
    }

    static IResult Dispatch(Ctx c)
    {
        var req = c.H.Request;
        // This stub routes on the path alone. Profile, account, search and token calls that Azure
        // DevOps serves on separate hosts all arrive at this one host and are handled here.
        var segs = (req.Path.Value ?? "/").Split('/')[1..];
        int a = Array.FindIndex(segs, x => Eq(x, "_apis"));
        if (a < 0) return Other(c, req.Method, "/" + string.Join('/', segs).ToLowerInvariant());
        string[] pre = segs[..a], rest = segs[(a + 1)..];
        if (rest.Length == 3 && (Eq(rest[1], "workItemIcons") || Eq(rest[1], "MemberAvatars")))
        {
            c.V = rest[1..];
            return Files(c);
        }
        var auth = req.Headers.Authorization.ToString();
        if (!(auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && c.S.Access.TryGetValue(auth[7..].Trim(), out var expiry) && expiry > DateTime.UtcNow))
            throw new HttpError(401, "TF400813: The user is not authorized to access this resource. Sign in again.");
        foreach (var (method, pattern, handler) in Routes)
        {
            var spec = pattern[..pattern.IndexOf('/')];
            var ps = pattern[(spec.Length + 1)..].Split('/');
            if (method != req.Method || pre.Length < spec.Count(char.IsUpper) || pre.Length > spec.Length || ps.Length != rest.Length
                || ps.Where((p, i) => p != "*" && !Eq(p, rest[i])).Any()) continue;
            c.V = rest.Where((_, i) => ps[i] == "*").ToArray();
            if (pre.Length > 0 && !c.S.Orgs.Any(o => Eq(pre[0], (string)o["name"])) && !(spec[0] == 'o' && pre[0] == ""))
                throw new HttpError(404, $"VS800075: The organization '{pre[0]}' does not exist.");
            if (pre.Length > 0 && pre[0] != "") c.Org = pre[0];
            if (pre.Length > 1) c.P = c.S.Project(pre[1]);
            if (pre.Length > 2 && pre[2] != "" && !Eq(pre[2], c.P.TeamId) && !Eq(pre[2], c.P.TeamName))
                throw new HttpError(404, $"VS800079: The team '{pre[2]}' does not exist in project {c.P.Name}.");
            return Results.Json(handler(c));
        }
        throw new HttpError(404, $"No API is served at {req.Method} {req.Path}.");
    }

    #region Sign-in, ping, feedback

    static IResult Other(Ctx c, string method, string path)
    {
        var s = c.S;
        switch (method + " " + path)
        {
            case "GET /login":
                return Results.Text("OK");
            case "GET /oauth2/authorize":
                var redirect = c.Q("redirect_uri") ?? throw new HttpError(400, "redirect_uri is required.");
                var code = Store.Token();
                s.Codes.Add(code);
                var state = c.Q("state");
                // Azure DevOps first shows its sign-in and consent page and accepts only the
                // registered redirect_uri. This stub accepts any redirect_uri, issues a code at
                // once and redirects straight back with the code and the state.
                return Results.Redirect(redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + code + (state == null ? "" : "&state=" + Uri.EscapeDataString(state)));
            case "GET /oauth2/callback":
                return Results.Text("Signed in. You can close this page.");
            case "POST /oauth2/token":
                var f = c.Form ?? throw new HttpError(400, "The token request must be form-encoded.");
                string grant = f["grant_type"], refresh = f["refresh_token"], given = f["code"];
                if (grant == "refresh_token" || refresh != null)
                {
                    refresh ??= f["assertion"];
                    if (refresh == null || !s.Refresh.Remove(refresh)) throw new HttpError(400, "The refresh token is unknown or was already used.");
                }
                else if ((given ??= f["assertion"]) == null || !s.Codes.Remove(given))
                    throw new HttpError(400, "The authorization code is unknown or was already used.");
                var token = new JsonObject { ["access_token"] = Store.Token(), ["token_type"] = "bearer", ["expires_in"] = 3600, ["refresh_token"] = Store.Token(), ["scope"] = "vso.work_write" };
                s.Access[(string)token["access_token"]] = DateTime.UtcNow.AddSeconds(3600);
                s.Refresh.Add((string)token["refresh_token"]);
                s.SaveTokens();
                return Results.Json(token);
            case "POST /api/feedback/createfeedback":
                var b = c.Body as JsonObject ?? throw new HttpError(400, "The feedback must be a JSON object.");
                JsonNode Get(string k) => b.FirstOrDefault(kv => Eq(kv.Key, k)).Value;
                var entry = new JsonObject
                {
                    ["id"] = s.Feedback.Count + 1, ["email"] = Get("email")?.ToString(), ["message"] = Get("message")?.ToString(),
                    ["rating"] = int.TryParse(Get("rating")?.ToString(), out var r) ? r : 0, ["username"] = Get("username")?.ToString(),
                    ["createdDate"] = DateTime.UtcNow.ToString("o")
                };
                s.Feedback.Add(entry);
                return Results.Json(entry.DeepClone());
            case "GET /api/feedback/createfeedback":
                return Results.Json(List(s.Feedback.Select(x => x.DeepClone())));
        }
        throw new HttpError(404, $"Nothing is served at {method} {c.H.Request.Path}.");
    }

    #endregion

    #region Routes

    /// <summary>
    /// Pattern = prefix letters before "_apis" (O organization, P project, T team; lower case =
    /// may be left out) + "/" + the path after "_apis" (* = any one segment, read from c.V).
    /// </summary>
    static readonly (string, string, Func<Ctx, JsonNode>)[] Routes =
    {
        ("GET", "O/projects", c => List(c.S.Projects.Where(p => Eq(p.OrgName, c.Org)).Select(p => ProjectJson(c, p)))),
        ("GET", "O/projects/*", c =>
        {
            var p = c.S.Project(c.V[0]);
            var o = ProjectJson(c, p);
            o["defaultTeam"] = new JsonObject { ["id"] = p.TeamId, ["name"] = p.TeamName };
            o["capabilities"] = new JsonObject { ["processTemplate"] = new JsonObject { ["templateName"] = (string)p.Process["name"], ["templateTypeId"] = (string)p.Process["id"] } };
            return o;
        }),
        ("GET", "O/projects/*/properties", c =>
        {
            var p = c.S.Project(c.V[0]);
            var keys = c.Q("keys")?.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var props = new Dictionary<string, string>
            {
                ["System.Microsoft.TeamFoundation.Team.Default"] = p.TeamId, ["System.ProcessTemplateType"] = (string)p.Process["id"],
                ["System.CurrentProcessTemplateId"] = (string)p.Process["id"], ["System.Process Template"] = (string)p.Process["name"]
            };
            return List(props.Where(kv => keys == null || keys.Contains(kv.Key, StringComparer.OrdinalIgnoreCase))
                .Select(kv => new JsonObject { ["name"] = kv.Key, ["value"] = kv.Value }));
        }),
        ("GET", "O/work/processes/*", c =>
        {
            var pr = c.S.Processes.FirstOrDefault(x => Eq((string)x["id"], c.V[0])) ?? throw new HttpError(404, $"VS402356: The process {c.V[0]} does not exist.");
            return new JsonObject { ["id"] = (string)pr["id"], ["typeId"] = (string)pr["id"], ["name"] = (string)pr["name"] };
        }),
        ("GET", "O/graph/descriptors/*", c => new JsonObject { ["value"] = c.S.Project(c.V[0]).Descriptor }),
        ("GET", "O/graph/users", c =>
        {
            var scope = c.Q("scopeDescriptor");
            var users = string.IsNullOrEmpty(scope) ? c.S.Users
                : c.S.MembersOf(c.S.Projects.FirstOrDefault(p => p.Descriptor == scope) ?? throw new HttpError(404, $"VS860018: The scope descriptor {scope} is not valid."));
            return List(users.Select(u => new JsonObject
            {
                ["subjectKind"] = "user", ["origin"] = "aad", ["originId"] = (string)u["originId"], ["displayName"] = (string)u["displayName"],
                ["mailAddress"] = (string)u["mailAddress"], ["descriptor"] = (string)u["descriptor"]
            }));
        }),
        ("GET", "OPt/work/teamsettings", c => new JsonObject
        {
            ["bugsBehavior"] = c.P.Bugs,
            ["backlogVisibilities"] = new JsonObject(c.S.Levels(c.P).Select(l => KeyValuePair.Create((string)l["id"], (JsonNode)!c.P.Hidden.Contains((string)l["id"]))))
        }),
        ("GET", "OP/wit/workitemtypes", c => List(c.P.Process["types"].AsArray().Select(t => TypeJson(c, t)))),
        ("POST", "Opt/wit/wiql", c => new JsonObject
        {
            ["queryType"] = "flat", ["queryResultType"] = "workItem", ["asOf"] = DateTime.UtcNow.ToString("o"),
            ["columns"] = new JsonArray(new JsonObject { ["referenceName"] = "System.Id", ["name"] = "ID" }),
            ["workItems"] = Arr(c.S.Wiql((string)c.Body?["query"]).Select(i => new JsonObject { ["id"] = i.Id, ["url"] = c.Url("_apis/wit/workItems/" + i.Id) }))
        }),
        ("GET", "Op/wit/workitems", c =>
        {
            var ids = (c.Q("ids") ?? throw new HttpError(400, "The ids parameter is required.")).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(Id).Distinct();
            var only = c.Q("fields")?.Split(',', StringSplitOptions.TrimEntries).ToHashSet(StringComparer.OrdinalIgnoreCase);
            // Ids that match no work item are left out of the answer here, while Azure DevOps by
            // default fails the whole request over such an id.
            return List(ids.Where(c.S.Items.ContainsKey).Select(i => WorkItemJson(c, c.S.Items[i], only)));
        }),
        ("GET", "Op/wit/workitems/*", c => WorkItemJson(c, c.S.Get(Id(c.V[0])), c.Q("fields")?.Split(',', StringSplitOptions.TrimEntries).ToHashSet(StringComparer.OrdinalIgnoreCase))),
        ("POST", "OP/wit/workitems/*", c =>
        {
            var type = c.V[0].StartsWith('$') ? c.S.Type(c.P, c.V[0][1..]) : null;
            if (type == null) throw new HttpError(404, $"VS402323: Work item type {c.V[0].TrimStart('$')} does not exist in project {c.P.Name}.");
            return WorkItemJson(c, c.S.Patch(c.P, null, (string)type["name"], c.Body as JsonArray));
        }),
        ("PATCH", "Op/wit/workitems/*", c =>
        {
            var item = c.S.Get(Id(c.V[0]));
            return WorkItemJson(c, c.S.Patch(c.S.ProjectOf(item), item, (string)item.F["System.WorkItemType"], c.Body as JsonArray));
        }),
        ("DELETE", "Op/wit/workitems/*", c =>
        {
            var item = c.S.Get(Id(c.V[0]));
            c.S.Delete(item);
            return new JsonObject
            {
                ["id"] = item.Id, ["code"] = 200, ["name"] = (string)item.F["System.Title"], ["type"] = (string)item.F["System.WorkItemType"],
                ["project"] = (string)item.F["System.TeamProject"], ["deletedDate"] = DateTime.UtcNow.ToString("o"), ["deletedBy"] = (string)c.S.Users[0]["displayName"]
            };
        }),
        ("GET", "O/wit/workitemrelationtypes", c =>
        {
            var o = List(c.S.LinkTypes.Select(kv => new JsonObject
            {
                ["name"] = (string)kv.Value, ["referenceName"] = kv.Key, ["type"] = kv.Key, ["url"] = c.Url("_apis/wit/workItemRelationTypes/" + kv.Key),
                ["attributes"] = new JsonObject { ["usage"] = "workItemLink", ["enabled"] = true, ["directional"] = !kv.Key.EndsWith("Related"), ["topology"] = kv.Key.Contains("Hierarchy") ? "tree" : "network" }
            }));
            o["relations"] = o["value"].DeepClone();
            return o;
        }),
        ("GET", "OPt/work/boards", c => List(Boards(c).Select(l => new JsonObject { ["id"] = BoardId(c, l), ["name"] = (string)l["name"], ["url"] = c.Url($"{c.P.Id}/{c.P.TeamId}/_apis/work/boards/{BoardId(c, l)}") }))),
        ("GET", "OPt/work/boards/*", c =>
        {
            var l = Board(c, c.V[0]);
            return new JsonObject { ["id"] = BoardId(c, l), ["name"] = (string)l["name"], ["isValid"] = true, ["columns"] = Arr(ColumnsJson(BoardColumns(c, l))) };
        }),
        ("GET", "OPt/work/boards/*/columns", c => List(ColumnsJson(BoardColumns(c, Board(c, c.V[0]))))),
        ("GET", "OP/work/boardcolumns", c => List(ColumnsJson(Boards(c).SelectMany(l => BoardColumns(c, l)).GroupBy(x => x.Name).Select(g => g.First()).ToList()))),
        ("GET", "OPt/work/backlogs", c => List(c.S.Levels(c.P).Select(l => new JsonObject
        {
            ["id"] = (string)l["id"], ["name"] = (string)l["name"], ["rank"] = (int)l["rank"], ["color"] = (string)l["color"],
            ["isHidden"] = c.P.Hidden.Contains((string)l["id"]), ["workItemCountLimit"] = 1000,
            ["type"] = (string)l["id"] == "Microsoft.RequirementCategory" ? "requirement" : "portfolio",
            ["defaultWorkItemType"] = new JsonObject { ["name"] = (string)l["types"][0] },
            ["workItemTypes"] = Arr(c.S.LevelTypes(c.P, l).Select(t => new JsonObject { ["name"] = t }))
        }))),
        ("GET", "OPt/work/backlogs/*/workItems", c =>
        {
            var level = c.S.Levels(c.P).FirstOrDefault(l => Eq((string)l["id"], c.V[0]) || Eq((string)l["name"], c.V[0]))
                ?? throw new HttpError(404, $"VS403239: The backlog level '{c.V[0]}' does not exist.");
            var types = c.S.LevelTypes(c.P, level);
            return new JsonObject
            {
                ["workItems"] = Arr(c.S.Items.Values.Where(i => Eq((string)i.F["System.TeamProject"], c.P.Name) && types.Contains((string)i.F["System.WorkItemType"])
                        && c.S.Category((string)i.F["System.State"]) is not ("Completed" or "Removed"))
                    .Select(i => new JsonObject { ["rel"] = null, ["source"] = null, ["target"] = Target(c, i.Id) }))
            };
        }),
        ("GET", "OPt/work/teamsettings/iterations", c => List(c.P.Iters.Select(i => IterationJson(c, i)).Where(i => c.Q("$timeframe") is not string tf || Eq(tf, (string)i["attributes"]["timeFrame"])))),
        ("GET", "OPt/work/teamsettings/iterations/*/workItems", c =>
        {
            var items = c.S.InIteration(c.S.Iteration(c.P, c.V[0])).ToList();
            int? ParentIn(Item i) => i.R.Where(r => r.Type == "System.LinkTypes.Hierarchy-Reverse" && items.Any(x => x.Id == r.To)).Select(r => (int?)r.To).FirstOrDefault();
            var relations = Arr(items.OrderBy(i => ParentIn(i) != null).ThenBy(i => i.Id).Select(i => ParentIn(i) is int p
                ? new JsonObject { ["rel"] = "System.LinkTypes.Hierarchy-Forward", ["source"] = Target(c, p), ["target"] = Target(c, i.Id) }
                : new JsonObject { ["rel"] = null, ["source"] = null, ["target"] = Target(c, i.Id) }));
            return new JsonObject { ["workItemRelations"] = relations, ["items"] = relations.DeepClone() };
        }),
        ("GET", "OPt/work/taskboardcolumns", c => new JsonObject
        {
            ["columns"] = Arr(c.S.TaskColumns(c.P).Select((col, k) => new JsonObject { ["id"] = col.Id, ["name"] = col.Name, ["order"] = k, ["mappings"] = Mappings(col) })),
            ["isCustomized"] = false, ["isValid"] = true, ["validationMesssage"] = ""
        }),
        ("GET", "OPt/work/taskboardworkitems/*", c =>
        {
            var types = c.S.TaskTypes(c.P);
            return List(c.S.InIteration(c.S.Iteration(c.P, c.V[0])).Where(i => types.Contains((string)i.F["System.WorkItemType"])).Select(i => TaskItemJson(c, i)));
        }),
        ("PATCH", "OPt/work/taskboardworkitems/*/*", c =>
        {
            var item = c.S.Get(Id(c.V[1]));
            var type = (string)item.F["System.WorkItemType"];
            if (!c.S.InIteration(c.S.Iteration(c.P, c.V[0])).Contains(item) || !c.S.TaskTypes(c.P).Contains(type))
                throw new HttpError(404, $"Work item {item.Id} is not on the taskboard of iteration {c.V[0]}.");
            var name = (string)(c.Body?["newColumnName"] ?? c.Body?["newColumn"] ?? c.Body?["newColumnId"]);
            var cols = c.S.TaskColumns(c.P);
            var col = cols.FirstOrDefault(x => Eq(x.Name, name) || Eq(x.Id, name)) ?? throw new HttpError(400, $"The taskboard column '{name}' does not exist.");
            if (c.S.ColumnOf(cols, (string)item.F["System.State"]) != col && col.Map.TryGetValue(type, out var state))
                c.S.Patch(c.P, item, type, new JsonArray(new JsonObject { ["op"] = "add", ["path"] = "/fields/System.State", ["value"] = state }));
            // The column is kept on the item itself. It changes even when the new column maps to
            // the state the item already has.
            item.TaskColumn = col.Name;
            return TaskItemJson(c, item);
        }),
        ("GET", "OP/wiki/wikis", c => List(new[] { new JsonObject
        {
            ["id"] = c.P.WikiId, ["name"] = c.P.Name.Replace(' ', '-') + ".wiki", ["type"] = "projectWiki", ["projectId"] = c.P.Id,
            ["url"] = c.Url($"{c.P.Id}/_apis/wiki/wikis/{c.P.WikiId}")
        } })),
        ("GET", "OP/wiki/wikis/*/pages", c =>
        {
            if (!Eq(c.V[0], c.P.WikiId) && !Eq(c.V[0], c.P.Name.Replace(' ', '-') + ".wiki")) throw new HttpError(404, $"The wiki {c.V[0]} does not exist.");
            var path = c.Q("path") ?? "/";
            var page = c.S.FindPage(c.P.Wiki, path) ?? throw new HttpError(404, $"The page '{path}' could not be found.");
            var level = c.Q("recursionLevel") ?? "";
            return PageJson(c, page, Eq(level, "full") ? -1 : level.StartsWith("oneLevel", StringComparison.OrdinalIgnoreCase) ? 1 : 0, Eq(c.Q("includeContent"), "true"));
        }),
        ("POST", "OP/search/workitemsearchresults", c =>
        {
            var (total, page) = c.S.Search(c.P, c.Body);
            var results = Arr(page.Select(i => new JsonObject
            {
                ["project"] = new JsonObject { ["id"] = c.P.Id, ["name"] = c.P.Name }, ["url"] = c.Url("_apis/wit/workItems/" + i.Id), ["hits"] = new JsonArray(),
                ["fields"] = new JsonObject
                {
                    ["system.id"] = i.Id.ToString(), ["systemId"] = i.Id.ToString(), ["system.workitemtype"] = c.S.Str(i, "System.WorkItemType"),
                    ["system.title"] = c.S.Str(i, "System.Title"), ["system.state"] = c.S.Str(i, "System.State"), ["system.assignedto"] = c.S.Str(i, "System.AssignedTo"),
                    ["system.tags"] = c.S.Str(i, "System.Tags"), ["system.createddate"] = c.S.Str(i, "System.CreatedDate"), ["system.changeddate"] = c.S.Str(i, "System.ChangedDate")
                }
            }));
            return new JsonObject { ["count"] = total, ["results"] = results, ["workItems"] = results.DeepClone(), ["infoCode"] = 0, ["facets"] = new JsonObject() };
        }),
        ("GET", "o/accounts", c => List((Eq(c.Q("memberId"), (string)c.S.Users[0]["originId"]) ? c.S.Orgs : new List<JsonObject>()).Select(o => new JsonObject
        {
            ["accountId"] = (string)o["id"], ["accountName"] = (string)o["name"], ["organizationId"] = (string)o["id"], ["organizationName"] = (string)o["name"],
            ["accountUri"] = $"{c.Base}/{o["name"]}/", ["properties"] = new JsonObject()
        }))),
        ("GET", "/profile/profiles/*", c =>
        {
            var u = Profile(c);
            return new JsonObject
            {
                ["id"] = (string)u["originId"], ["publicAlias"] = (string)u["originId"], ["displayName"] = (string)u["displayName"], ["emailAddress"] = (string)u["mailAddress"]
            };
        }),
        ("GET", "/profile/profiles/*/Avatar", c =>
        {
            Profile(c);
            // In this stub the size parameter is only echoed back. Every profile gets the same
            // image, while Azure DevOps returns the user's own avatar at the size asked for.
            return new JsonObject { ["value"] = c.S.Avatar, ["base64StringValue"] = c.S.Avatar, ["size"] = c.Q("size") ?? "medium" };
        }),
    };

    #endregion

    #region Files (icons and avatars, served without a token)

    static IResult Files(Ctx c)
    {
        var s = c.S;
        if (Eq(c.V[0], "workItemIcons"))
        {
            var type = s.Processes.SelectMany(p => p["types"].AsArray()).FirstOrDefault(t => Eq((string)t["icon"], c.V[1]))
                ?? throw new HttpError(404, $"The icon {c.V[1]} does not exist.");
            var color = c.Q("color") is string q && Regex.IsMatch(q, "^[0-9A-Fa-f]{6}$") ? q : (string)type["color"];
            // Every icon is drawn here as a plain rounded square in the chosen colour, not the
            // glyph that Azure DevOps returns for the icon id. For example, color=FF0000 fills the
            // square red, and a value that is not six hex digits falls back to the type's colour.
            return Results.Text($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 16 16\"><title>{c.V[1]}</title><rect x=\"2\" y=\"2\" width=\"12\" height=\"12\" rx=\"3\" fill=\"#{color}\"/></svg>", "image/svg+xml");
        }
        if (!s.Users.Any(u => (string)u["descriptor"] == c.V[1]) && !s.Projects.Any(p => TeamDescriptor(p) == c.V[1]))
            throw new HttpError(404, $"The subject {c.V[1]} does not exist.");
        // Every user and team descriptor gets the same seeded image, unlike Azure DevOps, which
        // returns each subject's own avatar.
        return Results.File(Convert.FromBase64String(s.Avatar), "image/png");
    }

    #endregion

    #region JSON shapes

    static JsonArray Arr(IEnumerable<JsonNode> xs) => new(xs.ToArray());

    /// <summary>A list answer; the list goes under both "value" and "items".</summary>
    static JsonObject List(IEnumerable<JsonNode> xs)
    {
        var a = xs.ToArray();
        // Azure DevOps list answers carry count and value. This stub also copies the list under
        // items.
        return new JsonObject { ["count"] = a.Length, ["value"] = Arr(a), ["items"] = Arr(a.Select(x => x.DeepClone())) };
    }

    static int Id(string s) => int.TryParse(s, out var id) ? id : throw new HttpError(400, $"'{s}' is not a valid work item id.");

    static JsonNode Profile(Ctx c) =>
        c.V[0] == "me" || Eq(c.V[0], (string)c.S.Users[0]["originId"]) ? c.S.Users[0] : throw new HttpError(404, $"The profile {c.V[0]} does not exist.");

    static string TeamDescriptor(Proj p) => "vssgp." + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(p.TeamId)).TrimEnd('=');

    static JsonObject ProjectJson(Ctx c, Proj p) => new()
    {
        ["id"] = p.Id, ["name"] = p.Name, ["description"] = p.Desc, ["url"] = c.Url("_apis/projects/" + p.Id), ["state"] = "wellFormed",
        ["revision"] = 1, ["visibility"] = "private", ["defaultTeamImageUrl"] = $"{c.Base}/_apis/GraphProfile/MemberAvatars/{TeamDescriptor(p)}?size=2"
    };

    static JsonObject TypeJson(Ctx c, JsonNode t)
    {
        JsonArray States() => Arr(t["states"].AsArray().Select(s => new JsonObject { ["name"] = (string)s, ["color"] = (string)c.S.States[(string)s][0], ["category"] = (string)c.S.States[(string)s][1] }));
        return new JsonObject
        {
            ["name"] = (string)t["name"], ["referenceName"] = "Microsoft.VSTS.WorkItemTypes." + ((string)t["name"]).Replace(" ", ""), ["description"] = "",
            ["color"] = (string)t["color"], ["isDisabled"] = false, ["states"] = States(), ["availableStates"] = States(),
            ["icon"] = new JsonObject { ["id"] = (string)t["icon"], ["url"] = $"{c.Base}/_apis/wit/workItemIcons/{t["icon"]}?color={t["color"]}&v=2" },
            ["url"] = c.Url("_apis/wit/workItemTypes/" + t["name"])
        };
    }

    static JsonObject WorkItemJson(Ctx c, Item i, HashSet<string> only = null)
    {
        var fields = new JsonObject();
        foreach (var (k, v) in i.F.Where(kv => only == null || only.Contains(kv.Key)))
        {
            var value = v?.DeepClone();
            if (value is JsonObject o && (string)o["imageUrl"] is string img && img.StartsWith('/')) o["imageUrl"] = c.Base + img;
            fields[k] = value;
        }
        JsonArray Relations() => Arr(i.R.Select(r => new JsonObject
        {
            ["rel"] = r.Type, ["type"] = r.Type, ["url"] = c.Url("_apis/wit/workItems/" + r.To), ["uri"] = c.Url("_apis/wit/workItems/" + r.To),
            ["attributes"] = new JsonObject { ["isLocked"] = false, ["name"] = c.S.LinkName(r.Type), ["comment"] = r.Comment }
        }));
        var item = new JsonObject { ["id"] = i.Id, ["rev"] = i.Rev, ["fields"] = fields, ["url"] = c.Url("_apis/wit/workItems/" + i.Id) };
        // A read carries the relations only when asked for ($expand relations or all); a write always does.
        if (c.H.Request.Method != "GET" || c.Q("$expand")?.ToLowerInvariant() is "relations" or "all")
        {
            item["relations"] = Relations();
            item["links"] = Relations();
        }
        return item;
    }

    static JsonObject Target(Ctx c, int id) => new() { ["id"] = id.ToString(), ["url"] = c.Url("_apis/wit/workItems/" + id) };

    static JsonObject IterationJson(Ctx c, Iter i)
    {
        var today = DateTime.UtcNow.Date;
        return new JsonObject
        {
            ["id"] = i.Id, ["name"] = i.Name, ["path"] = i.Path, ["url"] = c.Url($"{c.P.Id}/{c.P.TeamId}/_apis/work/teamsettings/iterations/{i.Id}"),
            ["attributes"] = new JsonObject
            {
                ["startDate"] = i.Start.ToString("yyyy-MM-dd'T'00:00:00'Z'"), ["finishDate"] = i.Finish.ToString("yyyy-MM-dd'T'00:00:00'Z'"),
                ["timeFrame"] = today < i.Start ? "future" : today > i.Finish ? "past" : "current"
            }
        };
    }

    static IEnumerable<JsonObject> Boards(Ctx c) => c.S.Levels(c.P).Where(l => !c.P.Hidden.Contains((string)l["id"]));

    static string BoardId(Ctx c, JsonObject level) => Store.Guid(c.P.Id + (string)level["id"]);

    static JsonObject Board(Ctx c, string id) =>
        c.S.Levels(c.P).FirstOrDefault(l => Eq(BoardId(c, l), id) || Eq((string)l["name"], id) || Eq((string)l["id"], id))
        ?? throw new HttpError(404, $"VS403263: The board '{id}' does not exist.");

    static List<Col> BoardColumns(Ctx c, JsonObject level) => c.S.Columns(c.P, c.S.LevelTypes(c.P, level), (string)level["id"]);

    static JsonArray Mappings(Col col) => Arr(col.Map.Select(m => new JsonObject { ["workItemType"] = m.Key, ["state"] = m.Value }));

    static IEnumerable<JsonNode> ColumnsJson(List<Col> cols) => cols.Select((col, k) => new JsonObject
    {
        ["id"] = col.Id, ["name"] = col.Name, ["itemLimit"] = 0, ["isSplit"] = false, ["description"] = "",
        ["columnType"] = k == 0 ? "incoming" : k == cols.Count - 1 ? "outgoing" : "inProgress",
        ["stateMappings"] = new JsonObject(col.Map.Select(m => KeyValuePair.Create(m.Key, (JsonNode)m.Value))), ["mappings"] = Mappings(col)
    });

    static JsonObject TaskItemJson(Ctx c, Item i)
    {
        var col = c.S.TaskColumns(c.P).FirstOrDefault(x => x.Name == i.TaskColumn);
        return new JsonObject
        {
            ["workItemId"] = i.Id, ["id"] = i.Id, ["columnId"] = col?.Id, ["column"] = col?.Name, ["columnName"] = col?.Name, ["state"] = (string)i.F["System.State"]
        };
    }

    static JsonObject PageJson(Ctx c, Page p, int depth, bool content)
    {
        var o = new JsonObject
        {
            ["id"] = p.Id, ["path"] = p.Path, ["order"] = p.Order, ["isParentPage"] = p.Sub.Count > 0,
            ["gitItemPath"] = p.Path == "/" ? "/" : p.Path.Replace(' ', '-') + ".md", ["isNotConformant"] = false,
            ["url"] = c.Url($"{c.P.Id}/_apis/wiki/wikis/{c.P.WikiId}/pages?path={Uri.EscapeDataString(p.Path)}"),
            ["remoteUrl"] = $"{c.Base}/{c.Org}/{Uri.EscapeDataString(c.P.Name)}/_wiki/wikis/{c.P.WikiId}/{p.Id}",
            ["subPages"] = Arr(depth == 0 ? Enumerable.Empty<JsonNode>() : p.Sub.Select(s => PageJson(c, s, depth - 1, false)))
        };
        if (content) o["content"] = p.Content;
        return o;
    }

    #endregion
}

/// <summary>One request: its parsed body, the project and team from the path, the * segments.</summary>
class Ctx
{
    public HttpContext H;
    public Store S;
    public JsonNode Body;
    public IFormCollection Form;
    public Proj P;
    public string[] V;
    public string Base;
    public string Org;
    public string Q(string key) => H.Request.Query.TryGetValue(key, out var v) ? v.ToString() : null;
    public string Url(string path) => $"{Base}/{Org}/{path}";
}
