// Game server stand-in: a stand-in for the game's web server, answering the web calls of 003_Remote/src/Remote (routes below) from an in-memory store seeded by seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Server.Store;

namespace Server
{
    public class Call
    {
        public HttpContext Http;
        public string Text;
        public JObject User;

        public JToken Body
        {
            get
            {
                try
                {
                    return string.IsNullOrWhiteSpace(Text) ? null : JToken.Parse(Text);
                }
                catch (JsonException e)
                {
                    throw ApiError.Web(400, "BAD_REQUEST", "Invalid JSON body: " + e.Message);
                }
            }
        }

        public JObject Object => Body as JObject ?? throw ApiError.Web(400, "BAD_REQUEST", "A JSON object body is required");
        public string Route(string name) => Http.Request.RouteValues[name]?.ToString();
        public int Int(string name) => int.TryParse(Route(name), out var value) ? value : 0;
        public string Query(string name) => Http.Request.Query[name].ToString();
        public bool Flag(string name) => string.Equals(Query(name), "true", StringComparison.OrdinalIgnoreCase);
        public int UserId => Id(User);
    }

    public static class Program
    {
        private enum Auth
        {
            None,
            Bearer,
            Full
        }

        public static void Main(string[] args)
        {
            var app = Start(args.Length > 0 ? int.Parse(args[0]) : 5080, args.Length > 1 ? args[1] : null, true);
            Console.WriteLine("Game server stand-in listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        public static WebApplication Start(int port, string seedFile = null, bool log = false)
        {
            var store = new Store(seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Services.AddSingleton(store);
            builder.Services.AddRequestDecompression();
            var app = builder.Build();
            app.Use(async (http, next) =>
            {
                http.Request.Path = Regex.Replace(http.Request.Path.Value ?? "/", "/{2,}", "/");
                await next(http);
                if (log)
                {
                    Console.WriteLine($"{http.Request.Method} {http.Request.Path}{http.Request.QueryString} -> {http.Response.StatusCode}");
                }
            });
            app.UseRequestDecompression();
            app.UseRouting();
            Map(app, store);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static Store Store(this WebApplication app) => app.Services.GetRequiredService<Store>();

        private static void On(WebApplication app, Store s, string verb, string pattern, Auth auth, Func<Call, object> handler)
        {
            app.MapMethods(pattern, new[] { verb }, async (HttpContext http) =>
            {
                var call = new Call { Http = http, Text = await new StreamReader(http.Request.Body, Encoding.UTF8).ReadToEndAsync() };
                var status = 200;
                object result;
                lock (s.Lock)
                {
                    try
                    {
                        if (auth != Auth.None)
                        {
                            call.User = s.Authenticate(http.Request.Headers.Authorization, http.Request.Headers["X-LOGIN-TOKEN"], auth == Auth.Full);
                        }
                        result = handler(call);
                    }
                    catch (ApiError e)
                    {
                        status = e.Status;
                        result = e.Body;
                    }
                }
                await Write(http, status, result);
            });
        }

        private static Task Write(HttpContext http, int status, object result)
        {
            http.Response.StatusCode = status;
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.WriteAsync(result is JToken token ? token.ToString(Formatting.None) : JsonConvert.SerializeObject(result));
        }

        private static JArray List(IEnumerable<JObject> items) => new JArray(items);

        private static void Map(WebApplication app, Store s)
        {
            app.MapPost("/token", async (HttpContext http) =>
            {
                var form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : null;
                string Field(string name) => form?[name].ToString();
                var status = 200;
                JObject result;
                lock (s.Lock)
                {
                    try
                    {
                        result = Token(s, Field);
                    }
                    catch (ApiError e)
                    {
                        status = e.Status;
                        result = e.Body;
                    }
                }
                await Write(http, status, result);
            });

            On(app, s, "GET", "/health", Auth.None, c => new JObject { ["status"] = "ok" });
            On(app, s, "GET", "/api/client_version/{platform}", Auth.None, c => (string)s.Settings["client_version"] ?? "1.0.0");
            On(app, s, "GET", "/asset-bundles-version", Auth.None, c => s.Settings["asset_bundle_versions"] ?? new JArray());
            On(app, s, "GET", "/asset-bundles-initial-versions", Auth.None, c => s.Settings["initial_asset_bundle_versions"] ?? s.Settings["asset_bundle_versions"] ?? new JArray());
            On(app, s, "GET", "/api/environments", Auth.None, c => List(s.Environments));
            On(app, s, "GET", "/api/themes", Auth.None, c => List(s.Themes));
            On(app, s, "GET", "/api/themes/classroom/{classroom}", Auth.Full, c =>
            {
                var themes = s.RoomFor(c.User, c.Int("classroom"))["rules"]?["Themes"]?.Values<int>().ToList();
                return List(themes?.Count > 0 ? s.Themes.Where(x => themes.Contains(Id(x))) : s.Themes);
            });

            On(app, s, "GET", "/api/classroom/code/{code}", Auth.None, c =>
            {
                var room = s.RoomOfCode(c.Route("code"));
                if (c.Flag("is-full") && s.RoomFull(room))
                {
                    throw ApiError.Web(401, "NO_LICENCE_FOUND", "No seat left in this classroom", "create_account_no_seat_left");
                }
                return new JObject { ["id"] = Id(room), ["name"] = room["name"], ["teacher_name"] = Find(s.Users, Id(room, "manager"))?["displayName"] };
            });
            On(app, s, "GET", "/api/username-available/{username}", Auth.None, c => new JObject { ["available"] = s.UserNamed(c.Route("username")) == null });
            On(app, s, "GET", "/api/generate_password", Auth.None, c =>
            {
                var words = c.Query("lang").StartsWith("en", StringComparison.OrdinalIgnoreCase)
                    ? new[] { "bear", "star", "forest", "river", "moon", "fox", "cloud", "island" }
                    : new[] { "ours", "etoile", "foret", "riviere", "lune", "renard", "nuage", "ile" };
                return new JObject { ["password"] = words[Random.Shared.Next(words.Length)] + words[Random.Shared.Next(words.Length)] + Random.Shared.Next(10, 100) };
            });
            On(app, s, "PUT", "/api/signup", Auth.None, c =>
            {
                var body = c.Object;
                var username = ((string)body["username"])?.Trim();
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty((string)body["password"]))
                {
                    throw ApiError.Web(400, "FORM_VALIDATION_ERROR", "username and password are required");
                }
                if (s.UserNamed(username) != null)
                {
                    throw ApiError.Web(409, "USERNAME_NOT_AVAILABLE", "This username is taken", "create_account_username_not_available");
                }
                var room = Get(s.Classrooms, Id(body, "classroom"), "Classroom");
                if (s.RoomFull(room))
                {
                    throw ApiError.Web(401, "NO_LICENCE_FOUND", "No seat left in this classroom", "create_account_no_seat_left");
                }
                var user = s.CreateStudent(username, (string)body["password"], (string)body["display_name"]);
                s.Join(room, user, (string)s.Settings["join_status"] ?? "CONFIRMED");
                return s.UserView(user);
            });

            On(app, s, "GET", "/api/login-token", Auth.Bearer, c => s.IssueLoginToken(c.User));
            On(app, s, "GET", "/api/connection-token", Auth.Full, c => new JObject { ["token"] = Guid.NewGuid().ToString("N") });
            On(app, s, "GET", "/api/users/me", Auth.Full, c => s.UserView(c.User));
            On(app, s, "POST", "/api/users/me", Auth.Full, c =>
            {
                var body = c.Object;
                foreach (var key in new[] { "displayName", "data", "character", "equipments", "language" })
                {
                    if (body[key] != null && body[key].Type != JTokenType.Null)
                    {
                        c.User[key] = body[key].DeepClone();
                    }
                }
                return s.UserView(c.User);
            });
            On(app, s, "GET", "/api/users/me/valid_licence", Auth.Full, c => new JObject { ["has_valid_licence"] = false });
            On(app, s, "GET", "/api/users/me/userChallenges", Auth.Full, c =>
                s.UserChallenges.Where(x => Id(x, "student_id") == c.UserId).Select(s.UserChallengeView).FirstOrDefault() ?? new JObject());
            On(app, s, "GET", "/api/users/{id:int}", Auth.Full, c => s.UserView(Get(s.Users, c.Int("id"), "User")));
            On(app, s, "GET", "/api/users/{id:int}/userChallenges", Auth.Full, c =>
                List(s.UserChallenges.Where(x => Id(x, "student_id") == Id(Get(s.Users, c.Int("id"), "User"))).Select(s.UserChallengeView)));
            On(app, s, "GET", "/api/users/{id:int}/userChallenges/{ucId:int}", Auth.Full, c =>
                s.UserChallengeView(Get(s.UserChallenges, c.Int("ucId"), "User challenge")));
            On(app, s, "PUT", "/api/users/{id:int}/userChallenges", Auth.Full, c =>
            {
                var body = (JObject)c.Object.DeepClone();
                body["id"] = 0;
                return s.UserChallengeView(s.UpsertUserChallenge(body, c.User, c.Int("id")));
            });
            On(app, s, "POST", "/api/users/{id:int}/userChallenges/{ucId:int}", Auth.Full, c =>
            {
                var body = (JObject)c.Object.DeepClone();
                body["id"] = c.Int("ucId") != 0 ? c.Int("ucId") : Id(body);
                Get(s.UserChallenges, Id(body), "User challenge");
                return s.UserChallengeView(s.UpsertUserChallenge(body, c.User, c.Int("id")));
            });
            On(app, s, "GET", "/api/users/{user}/worlds", Auth.Full, c =>
            {
                var owner = c.Route("user") == "me" ? c.User : Get(s.Users, c.Int("user"), "User");
                var own = Id(owner) == c.UserId;
                return List(s.Worlds.Where(x => Id(x, "student_id") == Id(owner) && (own || !IsManager(owner) || (bool?)x["public"] == true))
                    .Select(x => s.WorldView(x, false)));
            });

            On(app, s, "GET", "/api/classrooms", Auth.Full, c =>
                List(s.Classrooms.Where(x => s.StatusIn(x, c.UserId) != null).Select(x => s.ClassroomView(x, c.UserId))));
            On(app, s, "GET", "/api/classrooms/{id:int}", Auth.Full, c => s.ClassroomView(s.RoomFor(c.User, c.Int("id")), c.UserId));
            On(app, s, "PUT", "/api/classrooms/{classId:int}/{studentId:int}", Auth.Full, c =>
            {
                var room = Get(s.Classrooms, c.Int("classId"), "Classroom");
                var student = Get(s.Users, c.Int("studentId"), "User");
                if (Id(student) != c.UserId && Id(room, "manager") != c.UserId)
                {
                    throw ApiError.Denied("Not allowed to add this student");
                }
                s.Join(room, student, (string)s.Settings["join_status"] ?? "CONFIRMED");
                return s.ClassroomView(room, Id(student));
            });
            On(app, s, "GET", "/api/classroom/{id:int}/challenges", Auth.Full, c =>
            {
                var room = s.RoomFor(c.User, c.Int("id"));
                return List(s.Challenges.Where(x => Id(x, "classroom_id") == Id(room) && (c.Flag("with-invisible") || (bool?)x["is_visible"] != false)));
            });
            On(app, s, "GET", "/api/challenges/{id:int}", Auth.Full, c =>
            {
                var challenge = Get(s.Challenges, c.Int("id"), "Challenge");
                s.RoomFor(c.User, Id(challenge, "classroom_id"));
                return challenge;
            });

            On(app, s, "GET", "/api/portfolio", Auth.Full, c => List(s.Portfolio(c.User).Select(x => new JObject
            {
                ["challenge"] = Find(s.Challenges, Id(x, "challenge_id")), ["user_challenge"] = s.UserChallengeView(x)
            })));
            On(app, s, "DELETE", "/api/portfolio/{ucId:int}", Auth.Full, c =>
            {
                var userChallenge = s.Portfolio(c.User).FirstOrDefault(x => Id(x) == c.Int("ucId")) ?? throw ApiError.NotFound("Portfolio entry");
                ((JArray)(userChallenge["removed_from_portfolio"] ??= new JArray())).Add(c.UserId);
                return s.UserChallengeView(userChallenge);
            });

            On(app, s, "GET", "/api/worlds/{id:int}", Auth.Full, c => s.WorldView(Get(s.Worlds, c.Int("id"), "World"), c.Flag("populate-subworlds")));
            On(app, s, "PUT", "/api/worlds/{id:int?}", Auth.Full, c => s.WorldView(s.CreateWorld(c.Body as JObject, c.User), false));
            On(app, s, "POST", "/api/worlds/{id:int?}", Auth.Full, c =>
            {
                var world = s.EditableWorld(c.Int("id") != 0 ? c.Int("id") : Id(c.Object), c.User);
                s.MergeWorld(world, c.Object);
                return s.WorldView(world, false);
            });
            On(app, s, "DELETE", "/api/worlds/{id:int}", Auth.Full, c =>
            {
                var world = s.EditableWorld(c.Int("id"), c.User);
                s.DeleteWorld(world);
                return s.WorldView(world, false);
            });
            On(app, s, "POST", "/api/save/{worldId:int}", Auth.Full, c =>
            {
                var body = c.Object;
                var world = s.EditableWorld(c.Int("worldId") != 0 ? c.Int("worldId") : Id(body["world"]), c.User);
                s.MergeWorld(world, body["world"] as JObject);
                var subWorlds = new JArray();
                foreach (var entity in (body["subworlds"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    var subWorld = Find(s.SubWorlds, Id(entity));
                    if (subWorld == null || Id(subWorld, "world") != Id(world))
                    {
                        entity["world"] = Id(world);
                        subWorld = s.CreateSubWorld(entity, c.User);
                    }
                    else
                    {
                        s.MergeSubWorld(subWorld, entity, false);
                    }
                    subWorlds.Add(s.SubWorldView(subWorld, false));
                }
                JObject userChallenge = null;
                if (body["user_challenge"] is JObject entry && Id(entry, "challenge_id") != 0)
                {
                    entry["world_id"] = Id(world);
                    userChallenge = s.UserChallengeView(s.UpsertUserChallenge(entry, c.User, Id(world, "student_id")));
                    world["classroom_id"] = Id(Find(s.Challenges, Id(userChallenge, "challenge_id")), "classroom_id");
                }
                return new JObject { ["world"] = s.WorldView(world, false), ["subworlds"] = subWorlds, ["user_challenge"] = userChallenge };
            });

            On(app, s, "POST", "/api/update-subworld-positions", Auth.Full, c =>
            {
                var order = (c.Body as JArray ?? new JArray()).OfType<JObject>().ToList();
                var world = s.EditableWorld(Id(Get(s.SubWorlds, Id(order.FirstOrDefault()), "Subworld"), "world"), c.User);
                foreach (var subWorld in s.SubWorldsOf(world).Where(x => order.All(o => Id(o) != Id(x))).ToList())
                {
                    s.DeleteSubWorld(subWorld);
                }
                var kept = order.Select(x => Find(s.SubWorlds, Id(x))).Where(x => x != null && Id(x, "world") == Id(world)).ToList();
                foreach (var entry in order)
                {
                    var subWorld = kept.FirstOrDefault(x => Id(x) == Id(entry));
                    if (subWorld != null)
                    {
                        subWorld["isInitial"] = entry["isInitial"] ?? false;
                        subWorld["connectedSubWorlds"] = entry["connectedSubWorlds"]?.DeepClone() ?? new JArray();
                    }
                }
                world["subworld_ids"] = new JArray(kept.Select(x => Id(x)));
                return List(kept.Select(x => s.SubWorldView(x, false)));
            });
            On(app, s, "GET", "/api/subworlds/{id:int}", Auth.Full, c => s.SubWorldView(Get(s.SubWorlds, c.Int("id"), "Subworld"), c.Flag("withcontent")));
            On(app, s, "PUT", "/api/subworlds/{id:int?}", Auth.Full, c => s.SubWorldView(s.CreateSubWorld(c.Object, c.User), true));
            On(app, s, "POST", "/api/subworlds/{id:int}", Auth.Full, c =>
            {
                var subWorld = Get(s.SubWorlds, c.Int("id") != 0 ? c.Int("id") : Id(c.Object), "Subworld");
                s.EditableWorld(Id(subWorld, "world"), c.User);
                s.MergeSubWorld(subWorld, c.Object, c.Flag("ignore-initial"));
                return s.SubWorldView(subWorld, true);
            });
            On(app, s, "PUT", "/api/subworlds/{id:int}/image", Auth.Full, c =>
            {
                var subWorld = Get(s.SubWorlds, c.Int("id"), "Subworld");
                s.EditableWorld(Id(subWorld, "world"), c.User);
                subWorld["image_size"] = c.Http.Request.ContentLength ?? c.Text.Length;
                return s.SubWorldView(subWorld, false);
            });
            On(app, s, "POST", "/api/subworlds/{id:int}/TextEntry", Auth.Full, c =>
            {
                var subWorld = Get(s.SubWorlds, c.Int("id"), "Subworld");
                s.EditableWorld(Id(subWorld, "world"), c.User);
                return s.ReplaceTextEntries(subWorld, c.Body as JArray ?? throw ApiError.Web(400, "BAD_REQUEST", "A JSON array body is required"));
            });
            On(app, s, "GET", "/api/world/{worldId:int}/TextEntry", Auth.Full, c => List(s.TextEntriesOfWorld(Get(s.Worlds, c.Int("worldId"), "World"))));
            On(app, s, "POST", "/api/TextEntry/{id:int}", Auth.Full, c =>
            {
                var body = (JObject)c.Object.DeepClone();
                body["id"] = Id(Get(s.TextEntries, c.Int("id"), "Text entry"));
                return s.SaveTextEntry(body, Id(body, "subWorldId"), c.User);
            });
            On(app, s, "PUT", "/api/TextEntry", Auth.Full, c =>
            {
                var body = (JObject)c.Object.DeepClone();
                body["id"] = 0;
                return s.SaveTextEntry(body, Id(body, "subWorldId"), c.User);
            });

            On(app, s, "GET", "/api/public/classroom/{code}", Auth.None, c => s.ClassroomView(s.PublicRoom(c.Route("code")), 0));
            On(app, s, "GET", "/api/public/classroom/{code}/challenges", Auth.None, c =>
            {
                var room = s.PublicRoom(c.Route("code"));
                return List(s.Challenges.Where(x => Id(x, "classroom_id") == Id(room) && (bool?)x["is_visible"] != false));
            });
            On(app, s, "GET", "/api/public/users/{id:int}/worlds", Auth.None, c =>
                List(s.Worlds.Where(x => Id(x, "student_id") == c.Int("id") && GuestSees(s, c, x)).Select(x => s.WorldView(x, false))));
            On(app, s, "GET", "/api/public/worlds/{id:int}", Auth.None, c => s.WorldView(GuestWorld(s, c, c.Int("id")), c.Flag("populate-subworlds")));
            On(app, s, "GET", "/api/public/subworlds/{id:int}", Auth.None, c =>
            {
                var subWorld = Get(s.SubWorlds, c.Int("id"), "Subworld");
                GuestWorld(s, c, Id(subWorld, "world"));
                return s.SubWorldView(subWorld, c.Flag("withcontent"));
            });
            On(app, s, "GET", "/api/public/TextEntry/{worldId:int}", Auth.None, c => List(s.TextEntriesOfWorld(GuestWorld(s, c, c.Int("worldId")))));

            app.MapFallback((HttpContext http) => Write(http, 404, ApiError.NotFound("Route " + http.Request.Method + " " + http.Request.Path).Body));
        }

        private static bool GuestSees(Store s, Call c, JObject world)
        {
            var room = s.PublicRoom(c.Query("classroom-code"));
            var owner = s.Owner(world);
            if (owner == null || s.StatusIn(room, Id(owner)) != "CONFIRMED")
            {
                return false;
            }
            return IsManager(owner)
                ? (bool?)world["public"] == true
                : s.UserChallenges.Any(x => Id(x, "world_id") == Id(world) && Id(Find(s.Challenges, Id(x, "challenge_id")), "classroom_id") == Id(room));
        }

        private static JObject GuestWorld(Store s, Call c, int worldId)
        {
            var world = Get(s.Worlds, worldId, "World");
            return GuestSees(s, c, world) ? world : throw ApiError.Denied("This world is not shared with guests");
        }

        private static JObject Token(Store s, Func<string, string> field)
        {
            string Required(string name) => string.IsNullOrEmpty(field(name))
                ? throw ApiError.OAuth(400, "invalid_request", "The request is missing a required parameter.", $"Check the `{name}` parameter")
                : field(name);
            JObject CheckPassword(JObject user, string password) => user != null && (string)user["password"] == password
                ? user
                : throw ApiError.OAuth(401, "invalid_grant", "The user credentials were incorrect.", "Check the username and password");
            switch (field("grant_type"))
            {
                case "password":
                    var username = Required("username");
                    return s.IssueTokens(CheckPassword(s.UserNamed(username), Required("password")));
                case "refresh_token":
                case "refresh_with_password":
                    var refresh = Required("refresh_token");
                    var owner = s.RefreshUser(refresh);
                    if (field("grant_type") == "refresh_with_password")
                    {
                        CheckPassword(owner, Required("password"));
                    }
                    s.Revoke(refresh);
                    return s.IssueTokens(owner);
                case "authorization_code":
                    var code = Required("code");
                    var user = s.Users.FirstOrDefault(x => (string)x["auth_code"] == code)
                               ?? throw ApiError.OAuth(401, "invalid_grant", "The authorization code is invalid.", "Check the `code` parameter");
                    return s.IssueTokens(user);
                case null:
                case "":
                    throw ApiError.OAuth(400, "invalid_request", "The request is missing a required parameter.", "Check the `grant_type` parameter");
                default:
                    throw ApiError.OAuth(400, "unsupported_grant_type", "The authorization grant type is not supported by the authorization server.",
                        "Check that all required parameters have been provided");
            }
        }
    }
}
