// Game server stand-in: the in-memory store seeded from seed.json, its OAuth and login tokens, and the JSON views of its entities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ApiError : Exception
    {
        public ApiError(int status, JObject body) : base(body.ToString(Formatting.None))
        {
            Status = status;
            Body = body;
        }

        public int Status { get; }
        public JObject Body { get; }

        public static ApiError Web(int status, string type, string message, string clientErrorKey = null)
        {
            return new ApiError(status, new JObject
            {
                ["message"] = message, ["type"] = type, ["clientErrorKey"] = clientErrorKey, ["variables"] = new JArray()
            });
        }

        public static ApiError OAuth(int status, string error, string description, string hint)
        {
            return new ApiError(status, new JObject
            {
                ["error"] = error, ["error_description"] = description, ["hint"] = hint, ["error_uri"] = null
            });
        }

        public static ApiError NotFound(string what) => Web(404, "RESOURCE_NOT_FOUND", what + " not found");
        public static ApiError Denied(string what) => Web(403, "ACCESS_DENIED", what);
    }

    public class Store
    {
        public const string Manager = "ROLE_MANAGER";
        public readonly object Lock = new object();
        public readonly JObject Settings;
        public readonly List<JObject> Users, Classrooms, Challenges, UserChallenges, Worlds, SubWorlds, TextEntries, Themes, Environments;
        private readonly Dictionary<string, (int user, DateTime expires)> accessTokens = new Dictionary<string, (int, DateTime)>();
        private readonly Dictionary<string, int> refreshTokens = new Dictionary<string, int>();
        private readonly HashSet<string> revokedRefreshTokens = new HashSet<string>();
        private readonly Dictionary<string, int> loginTokens = new Dictionary<string, int>();
        private int nextId;

        public Store(string seedFile)
        {
            Settings = JObject.Parse(File.ReadAllText(seedFile));
            Users = Take("users");
            Classrooms = Take("classrooms");
            Challenges = Take("challenges");
            UserChallenges = Take("user_challenges");
            Worlds = Take("worlds");
            SubWorlds = Take("subworlds");
            TextEntries = Take("text_entries");
            Themes = Take("themes");
            Environments = Take("environments");
            foreach (var world in Worlds)
            {
                world["subworld_ids"] = new JArray(SubWorlds.Where(x => Id(x, "world") == Id(world)).Select(x => Id(x)));
            }
            var ids = new[] { Users, Classrooms, Challenges, UserChallenges, Worlds, SubWorlds, TextEntries, Themes, Environments }
                .SelectMany(x => x).SelectMany(x => x.DescendantsAndSelf().OfType<JProperty>())
                .Where(x => x.Name == "id" && x.Value.Type == JTokenType.Integer).Select(x => (int)x.Value);
            nextId = ids.DefaultIfEmpty(0).Max() + 1;
        }

        public int AccessTokenLifetime => (int?)Settings["access_token_lifetime"] ?? 3600;

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static int Id(JToken token, string key = "id")
        {
            var value = token?[key];
            return value == null || value.Type == JTokenType.Null ? 0 : (int)value;
        }

        public int NewId() => nextId++;

        public static JObject Find(IEnumerable<JObject> list, int id) => id == 0 ? null : list.FirstOrDefault(x => Id(x) == id);

        public static JObject Get(IEnumerable<JObject> list, int id, string what) => Find(list, id) ?? throw ApiError.NotFound(what);

        public static bool IsManager(JObject user) => (string)user?["type"] == Manager;

        // Tokens

        public JObject IssueTokens(JObject user)
        {
            var access = NewToken();
            var refresh = NewToken();
            accessTokens[access] = (Id(user), DateTime.UtcNow.AddSeconds(AccessTokenLifetime));
            refreshTokens[refresh] = Id(user);
            return new JObject
            {
                ["access_token"] = access, ["expires_in"] = AccessTokenLifetime, ["refresh_token"] = refresh, ["token_type"] = "Bearer"
            };
        }

        public JObject RefreshUser(string refresh)
        {
            if (revokedRefreshTokens.Contains(refresh))
            {
                throw ApiError.OAuth(401, "invalid_request", "The refresh token is invalid.", "Token has been revoked");
            }
            if (!refreshTokens.TryGetValue(refresh, out var userId))
            {
                throw ApiError.OAuth(401, "invalid_request", "The refresh token is invalid.", "Cannot decrypt the refresh token");
            }
            return Get(Users, userId, "User");
        }

        public void Revoke(string refresh)
        {
            refreshTokens.Remove(refresh);
            revokedRefreshTokens.Add(refresh);
        }

        public JObject IssueLoginToken(JObject user)
        {
            var token = NewToken();
            loginTokens[token] = Id(user);
            return new JObject { ["revoked"] = false, ["token"] = token };
        }

        public JObject Authenticate(string authorization, string loginToken, bool checkLoginToken)
        {
            var token = (authorization ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
            if (token == null)
            {
                throw ApiError.Web(401, "AUTHENTICATION_REQUIRED", "An access token is required");
            }
            if (!accessTokens.TryGetValue(token, out var entry) || entry.expires < DateTime.UtcNow)
            {
                throw ApiError.Web(401, "UNAUTHORIZED", "The access token is invalid or has expired");
            }
            if (checkLoginToken && !string.IsNullOrEmpty(loginToken) && !loginTokens.ContainsKey(loginToken))
            {
                throw ApiError.Web(401, "UNAUTHORIZED", "The loginToken is missing or has been revoked");
            }
            return Get(Users, entry.user, "User");
        }

        private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();

        // Classrooms

        public JObject RoomOfCode(string code)
        {
            return Classrooms.FirstOrDefault(x => string.Equals((string)x["code"], code?.Trim(), StringComparison.OrdinalIgnoreCase))
                   ?? throw ApiError.NotFound("Classroom");
        }

        public JObject PublicRoom(string code)
        {
            var room = RoomOfCode(code);
            return (bool?)room["public"] == true ? room : throw ApiError.Denied("This classroom is private");
        }

        public string StatusIn(JObject room, int userId)
        {
            if (Id(room, "manager") == userId)
            {
                return "CONFIRMED";
            }
            return (string)Members(room).FirstOrDefault(x => Id(x, "user") == userId)?["status"];
        }

        public JObject RoomFor(JObject user, int roomId)
        {
            var room = Get(Classrooms, roomId, "Classroom");
            return StatusIn(room, Id(user)) != null ? room : throw ApiError.Denied("Not a member of this classroom");
        }

        public static IEnumerable<JObject> Members(JObject room) => (room["members"] as JArray ?? new JArray()).OfType<JObject>();

        public bool RoomFull(JObject room)
        {
            var max = (int?)room["max_students"];
            return max.HasValue && Members(room).Count() >= max.Value;
        }

        public void Join(JObject room, JObject user, string status)
        {
            if (StatusIn(room, Id(user)) != null)
            {
                throw ApiError.Web(409, "ALREADY_EXIST", "Already in this classroom", "join_classroom_already_exist");
            }
            if (RoomFull(room))
            {
                throw ApiError.Web(401, "NO_LICENCE_FOUND", "No seat left in this classroom", "create_account_no_seat_left");
            }
            if (room["members"] == null)
            {
                room["members"] = new JArray();
            }
            ((JArray)room["members"]).Add(new JObject { ["user"] = Id(user), ["status"] = status });
        }

        // Worlds

        public JObject Owner(JObject world) => Find(Users, Id(world, "student_id"));

        public bool CanEdit(JObject world, JObject user)
        {
            return Id(world, "student_id") == Id(user) || Id(Find(Classrooms, Id(world, "classroom_id")), "manager") == Id(user);
        }

        public JObject EditableWorld(int worldId, JObject user)
        {
            var world = Get(Worlds, worldId, "World");
            return CanEdit(world, user) ? world : throw ApiError.Denied("Not allowed to change this world");
        }

        public JObject CreateWorld(JObject body, JObject user)
        {
            var room = Id(body, "classroom_id") != 0 ? Id(body, "classroom_id") : Id(Classrooms.FirstOrDefault(x => StatusIn(x, Id(user)) == "CONFIRMED"));
            var world = new JObject
            {
                ["id"] = NewId(), ["name"] = body?["name"] ?? "", ["description"] = body?["description"] ?? "",
                ["classroom_id"] = room, ["student_id"] = Id(user), ["public"] = body?["public"] ?? false,
                ["island_type"] = body?["island_type"] ?? "NotSpecified", ["type"] = IsManager(user) ? "WorldEditWorld" : "StudentWorld",
                ["version"] = Settings["world_version"] ?? 3, ["subworld_ids"] = new JArray()
            };
            Worlds.Add(world);
            return world;
        }

        public void MergeWorld(JObject world, JObject body)
        {
            foreach (var key in new[] { "name", "description", "public", "island_type", "classroom_id" })
            {
                if (body?[key] != null && body[key].Type != JTokenType.Null && (key != "classroom_id" || Id(body, key) != 0))
                {
                    world[key] = body[key].DeepClone();
                }
            }
        }

        public void DeleteWorld(JObject world)
        {
            foreach (var subWorld in SubWorlds.Where(x => Id(x, "world") == Id(world)).ToList())
            {
                DeleteSubWorld(subWorld);
            }
            Worlds.Remove(world);
        }

        public JObject WorldView(JObject world, bool populate)
        {
            var view = (JObject)world.DeepClone();
            view["subworlds"] = new JArray(populate ? SubWorldsOf(world).Select(x => SubWorldView(x, false)) : Enumerable.Empty<JObject>());
            return view;
        }

        // Subworlds

        public IEnumerable<JObject> SubWorldsOf(JObject world) => world["subworld_ids"].Values<int>().Select(x => Find(SubWorlds, x)).Where(x => x != null);

        public JObject CreateSubWorld(JObject body, JObject user)
        {
            var world = EditableWorld(Id(body, "world"), user);
            var subWorld = new JObject
            {
                ["id"] = NewId(), ["world"] = Id(world), ["name"] = "", ["isInitial"] = false, ["environmentId"] = 0, ["lightStyle"] = "Day",
                ["buildPointValue"] = 0, ["wordCounter"] = 0, ["connectedSubWorlds"] = new JArray(),
                ["content"] = new JObject { ["DecorationObjectInstances"] = new JArray(), ["NPCInstances"] = new JArray(), ["PassageInstances"] = new JArray() }
            };
            SubWorlds.Add(subWorld);
            ((JArray)world["subworld_ids"]).Add(Id(subWorld));
            MergeSubWorld(subWorld, body, false);
            // the islands that a new island is connected to are connected to it
            foreach (var other in SubWorlds.Where(x => x != subWorld && subWorld["connectedSubWorlds"].Values<int>().Contains(Id(x))))
            {
                if (!other["connectedSubWorlds"].Values<int>().Contains(Id(subWorld)))
                {
                    ((JArray)other["connectedSubWorlds"]).Add(Id(subWorld));
                }
            }
            return subWorld;
        }

        public void MergeSubWorld(JObject subWorld, JObject body, bool ignoreInitial)
        {
            foreach (var property in body?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                if (property.Name is "id" or "world" or "textEntries" || (ignoreInitial && property.Name == "isInitial") || property.Value.Type == JTokenType.Null)
                {
                    continue;
                }
                subWorld[property.Name] = property.Value.DeepClone();
            }
            if (body?["textEntries"] is JArray entries)
            {
                ReplaceTextEntries(subWorld, entries);
            }
        }

        public void DeleteSubWorld(JObject subWorld)
        {
            SubWorlds.Remove(subWorld);
            TextEntries.RemoveAll(x => Id(x, "subWorldId") == Id(subWorld));
            var ids = (JArray)Find(Worlds, Id(subWorld, "world"))?["subworld_ids"];
            ids?.Where(x => (int)x == Id(subWorld)).ToList().ForEach(x => x.Remove());
        }

        public JObject SubWorldView(JObject subWorld, bool withContent)
        {
            var view = (JObject)subWorld.DeepClone();
            if (!withContent)
            {
                view.Remove("content");
            }
            return view;
        }

        // Text entries

        public IEnumerable<JObject> TextEntriesOfWorld(JObject world)
        {
            var ids = world["subworld_ids"].Values<int>().ToList();
            return TextEntries.Where(x => ids.Contains(Id(x, "subWorldId")));
        }

        public JObject SaveTextEntry(JObject body, int subWorldId, JObject user)
        {
            EditableWorld(Id(Get(SubWorlds, subWorldId, "Subworld"), "world"), user);
            var entry = (JObject)body.DeepClone();
            entry["subWorldId"] = subWorldId;
            var stored = Find(TextEntries, Id(entry));
            if (stored == null)
            {
                entry["id"] = NewId();
                TextEntries.Add(entry);
            }
            else
            {
                TextEntries[TextEntries.IndexOf(stored)] = entry;
            }
            foreach (var revision in (entry["revisions"] as JArray ?? new JArray()).OfType<JObject>())
            {
                if (Id(revision) == 0)
                {
                    revision["id"] = NewId();
                }
                if (revision["date"] == null || revision["date"].Type == JTokenType.Null)
                {
                    revision["date"] = Now;
                }
            }
            return entry;
        }

        public JArray ReplaceTextEntries(JObject subWorld, JArray entries)
        {
            var kept = entries.OfType<JObject>().Select(x => Id(x)).Where(x => x != 0).ToList();
            TextEntries.RemoveAll(x => Id(x, "subWorldId") == Id(subWorld) && !kept.Contains(Id(x)));
            var owner = Owner(Find(Worlds, Id(subWorld, "world")));
            return new JArray(entries.OfType<JObject>().Select(x => SaveTextEntry(x, Id(subWorld), owner)));
        }

        // User challenges

        public JObject UpsertUserChallenge(JObject body, JObject user, int studentId)
        {
            var stored = Find(UserChallenges, Id(body));
            if (stored == null)
            {
                var student = Id(body, "student_id") != 0 ? Id(body, "student_id") : studentId != 0 ? studentId : Id(user);
                stored = new JObject
                {
                    ["id"] = NewId(), ["challenge_id"] = Id(body, "challenge_id"), ["world_id"] = 0, ["student_id"] = student,
                    ["status"] = "NEW", ["comments"] = new JArray(), ["data"] = new JObject(), ["has_student_viewed_latest"] = true,
                    ["created_at"] = Now, ["updated_at"] = null, ["completed_at"] = null, ["status_history"] = new JArray()
                };
                Get(Challenges, Id(stored, "challenge_id"), "Challenge");
                UserChallenges.Add(stored);
            }
            var room = Find(Classrooms, Id(Find(Challenges, Id(stored, "challenge_id")), "classroom_id"));
            if (Id(stored, "student_id") != Id(user) && Id(room, "manager") != Id(user))
            {
                throw ApiError.Denied("Not allowed to change this user challenge");
            }
            var oldStatus = (string)stored["status"];
            var oldComments = stored["comments"]?.ToString();
            foreach (var key in new[] { "world_id", "status", "comments", "data" })
            {
                if (body[key] != null && body[key].Type != JTokenType.Null)
                {
                    stored[key] = body[key].DeepClone();
                }
            }
            // the student has seen the latest once they update it; a teacher's new state or comment is unseen
            if (Id(stored, "student_id") == Id(user))
            {
                stored["has_student_viewed_latest"] = true;
            }
            else if ((string)stored["status"] != oldStatus || stored["comments"]?.ToString() != oldComments)
            {
                stored["has_student_viewed_latest"] = false;
            }
            stored["updated_at"] = Now;
            if ((string)stored["status"] != oldStatus)
            {
                ((JArray)(stored["status_history"] ??= new JArray())).Add(new JObject { ["status"] = stored["status"], ["date"] = Now });
                if ((string)stored["status"] == "COMPLETED")
                {
                    stored["completed_at"] = Now;
                    stored.Remove("removed_from_portfolio");
                }
            }
            return stored;
        }

        public JObject UserChallengeView(JObject userChallenge)
        {
            var view = (JObject)userChallenge.DeepClone();
            view.Remove("removed_from_portfolio");
            view.Remove("validation_errors");
            view["world_name"] = (string)Find(Worlds, Id(userChallenge, "world_id"))?["name"] ?? "";
            return view;
        }

        public IEnumerable<JObject> Portfolio(JObject user)
        {
            var rooms = Classrooms.Where(x => Id(x, "manager") == Id(user)).Select(x => Id(x)).ToList();
            return UserChallenges.Where(x => (string)x["status"] == "COMPLETED" && x["removed_from_portfolio"]?.Values<int>().Contains(Id(user)) != true)
                .Where(x => Id(x, "student_id") == Id(user) || rooms.Contains(Id(Find(Challenges, Id(x, "challenge_id")), "classroom_id")));
        }

        // Users

        public JObject UserView(JObject user)
        {
            var view = (JObject)user.DeepClone();
            view.Remove("password");
            view.Remove("auth_code");
            view["worlds"] = new JArray(Worlds.Where(x => Id(x, "student_id") == Id(user)).Select(x => WorldView(x, false)));
            view["user_challenges"] = new JArray(UserChallenges.Where(x => Id(x, "student_id") == Id(user)).Select(UserChallengeView));
            return view;
        }

        public JObject ClassroomView(JObject room, int viewerId)
        {
            var manager = UserView(Get(Users, Id(room, "manager"), "User"));
            ((JArray)manager["worlds"]).Where(x => viewerId != Id(manager) && (bool?)x["public"] != true).ToList().ForEach(x => x.Remove());
            return new JObject
            {
                ["id"] = Id(room), ["name"] = room["name"], ["manager"] = manager,
                ["rules"] = room["rules"]?.DeepClone() ?? new JObject(), ["language"] = room["language"]?.DeepClone(),
                ["students"] = new JArray(Members(room).Where(x => (string)x["status"] == "CONFIRMED")
                    .Select(x => Find(Users, Id(x, "user"))).Where(x => x != null).Select(UserView)),
                ["status_in_class"] = StatusIn(room, viewerId) ?? "CONFIRMED"
            };
        }

        public JObject CreateStudent(string username, string password, string displayName)
        {
            var user = new JObject
            {
                ["id"] = NewId(), ["username"] = username, ["password"] = password, ["displayName"] = displayName ?? username,
                ["type"] = "ROLE_STUDENT", ["money"] = 0, ["auth_code"] = null,
                ["data"] = new JObject { ["TutorialPhases"] = new JArray(), ["GenericNewsContentHash"] = 0, ["LastSeenPopupVersion"] = 0, ["BlockNews"] = false },
                ["character"] = Settings["default_character"]?.DeepClone(), ["equipments"] = new JArray(), ["language"] = null
            };
            Users.Add(user);
            return user;
        }

        public JObject UserNamed(string username) => Users.FirstOrDefault(x => string.Equals((string)x["username"], username?.Trim(), StringComparison.OrdinalIgnoreCase));

        private List<JObject> Take(string key) => (Settings[key] as JArray ?? new JArray()).OfType<JObject>().ToList();
    }
}
