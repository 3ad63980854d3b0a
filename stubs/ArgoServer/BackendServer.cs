// Stands in for the game's backend: boot-config CDN, API gateway and data CDN in one in-memory HTTP server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ArgoServer
{
	public class BackendServer
	{
		const string BootHost = "argo-bootfile-cdn.game.example";

		class User
		{
			public string Id, Token, CognitoId, FacebookToken;
			public JsonObject Doc;
			public List<JsonNode> Transactions = new List<JsonNode>();
			public HashSet<string> Requested = new HashSet<string>(), Claimed = new HashSet<string>();
		}

		class Score
		{
			public User Owner;
			public string Name, FacebookId;
			public double Value;
			public DateTime At;
		}

		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly object m_lock = new object();
		readonly JsonObject m_seed;
		readonly JsonObject m_config;
		readonly string m_root;
		readonly Dictionary<string, User> m_byToken = new Dictionary<string, User>();
		readonly Dictionary<string, List<Score>> m_scores = new Dictionary<string, List<Score>>();
		readonly HashSet<string> m_revokedProviderTokens = new HashSet<string>();
		readonly HashSet<string> m_purchases = new HashSet<string>();
		WebApplication m_app;

		public int Port { get; private set; }
		public bool LogRequests { get; set; }

		public static int DefaultPort
		{
			get { int p; return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out p) ? p : 5080; }
		}

		public BackendServer()
		{
			using (Stream s = typeof(BackendServer).Assembly.GetManifestResourceStream("ArgoServer.seed.json"))
			{
				m_seed = JsonNode.Parse(s, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
			}
			m_config = m_seed["config"].AsObject();
			m_root = FindRepoRoot();
			DateTime now = Now();
			foreach (JsonNode board in m_seed["leaderboards"].AsArray())
			{
				m_scores[(string)board["leaderboardId"]] = board["scores"].AsArray().Select(e => new Score
				{
					Name = (string)e["name"], FacebookId = (string)e["facebookId"], Value = (double)e["score"], At = now
				}).ToList();
			}
		}

		static string FindRepoRoot()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Game.sln")))
					return d.FullName;
			}
			return Directory.GetCurrentDirectory();
		}

		// Port 0 picks a free port; returns the port actually bound.
		public int Start(int port)
		{
			WebApplicationBuilder builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
			builder.WebHost.UseKestrelCore().ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
			m_app = builder.Build();
			m_app.Run(Handle);
			m_app.StartAsync().GetAwaiter().GetResult();
			string address = m_app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			Port = new Uri(address).Port;
			return Port;
		}

		public void Stop()
		{
			if (m_app == null)
				return;
			m_app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)m_app).Dispose();
			m_app = null;
		}

		async Task Handle(HttpContext ctx)
		{
			HttpRequest req = ctx.Request;
			string body = await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync();
			string token = req.Headers["authToken"];
			int status;
			string result;
			lock (m_lock)
			{
				try
				{
					result = Route(req.Host.Host.ToLowerInvariant(), req.Method, req.Path.Value ?? "/", req.Query, token, body, out status);
				}
				catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException || e is NullReferenceException)
				{
					status = 400;
					result = Message("malformed request: " + e.Message);
				}
			}
			if (LogRequests)
				Console.WriteLine("{0} {1}{2}{3} -> {4}", req.Method, req.Host.Host, req.Path.Value, req.QueryString.Value, status);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			await ctx.Response.WriteAsync(result);
		}

		static string Message(string text)
		{
			return new JsonObject { ["message"] = text }.ToJsonString(s_json);
		}

		static string Stamp(DateTime t)
		{
			return t.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
		}

		static DateTime Parse(string t)
		{
			return DateTime.Parse(t, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

		static DateTime Now()
		{
			DateTime n = DateTime.UtcNow;
			return new DateTime(n.Ticks - n.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
		}

		string Host(string key)
		{
			return new Uri((string)m_config[key]).Host.ToLowerInvariant();
		}

		string Route(string host, string method, string path, IQueryCollection query, string token, string body, out int status)
		{
			string cdnPath = path.TrimStart('/');
			if (host == Host("apiBaseUrl") || (!host.EndsWith(BootHost) && host != Host("cdnBaseUrl") && FindEndpoint(null, path) != null))
				return Api(method, path, query, token, body, out status);
			if (host == Host("cdnBaseUrl") || (!host.EndsWith(BootHost) && m_seed["cdn"][cdnPath] != null))
				return Cdn(cdnPath, out status);
			return Boot(host, method, path, out status);
		}

		string Boot(string host, string method, string path, out int status)
		{
			string[] parts = path.Trim('/').Split('/');
			string stage = (string)m_config["stage"];
			string hostStage = host.EndsWith("-" + BootHost) ? host.Substring(0, host.Length - BootHost.Length - 1) : host == BootHost ? "prod" : stage;
			string state = parts.Length == 3 && parts[0] != "" && parts[1] == stage && hostStage == stage && method == "GET"
				? (string)m_seed["versions"][parts[2]] : null;
			switch (state)
			{
				case "current": status = 200; return m_config.ToJsonString(s_json);
				case "supported": status = 207; return m_config.ToJsonString(s_json);
				case "retired": status = 426; return Message("version " + parts[2] + " is no longer supported; update the app");
				default: status = 404; return Message("no config for " + path);
			}
		}

		string Cdn(string file, out int status)
		{
			string rel = (string)m_seed["cdn"][file];
			string full = rel == null ? null : Path.Combine(m_root, rel);
			if (full == null || !File.Exists(full))
			{
				status = 404;
				return Message("no such file: " + file);
			}
			status = 200;
			return File.ReadAllText(full);
		}

		// The endpoint whose path is the longest prefix of the request path; arg is the rest after '/'.
		KeyValuePair<string, JsonNode>? FindEndpoint(string method, string path)
		{
			KeyValuePair<string, JsonNode>? best = null;
			foreach (KeyValuePair<string, JsonNode> ep in m_config["endpoints"].AsObject())
			{
				string p = (string)ep.Value["path"];
				if ((method == null || (string)ep.Value["method"] == method) && (path == p || path.StartsWith(p + "/"))
					&& (best == null || p.Length > ((string)best.Value.Value["path"]).Length))
					best = ep;
			}
			return best;
		}

		string Api(string method, string path, IQueryCollection query, string token, string body, out int status)
		{
			KeyValuePair<string, JsonNode>? ep = FindEndpoint(method, path);
			if (ep == null)
			{
				status = FindEndpoint(null, path) != null ? 405 : 404;
				return Message(method + " " + path + " is not an endpoint");
			}
			string name = ep.Value.Key;
			string prefix = (string)ep.Value.Value["path"];
			string arg = path.Length > prefix.Length + 1 ? path.Substring(prefix.Length + 1) : null;
			if (method == "PUT" && string.IsNullOrEmpty(body))
			{
				status = 400;
				return Message("a PUT needs a body");
			}
			if (name == "REGISTER_USER")
			{
				status = 200;
				return new JsonObject { ["item"] = NewUser(null).Token }.ToJsonString(s_json);
			}
			if (name == "MIGRATE")
				return Migrate(arg, token, out status);

			User user = null;
			if (name == "GET_USER" || name == "UPDATE_USER" || name == "LOG_TRANSACTIONS")
				token = arg;
			else if (name == "LOGIN" || name == "LOGOUT")
				token = (string)JsonNode.Parse(body)["authToken"] ?? token;
			if (token == null || !m_byToken.TryGetValue(token, out user))
			{
				status = 403;
				return Message("unknown auth token");
			}
			status = 200;
			switch (name)
			{
				case "GET_CONFIG": return AppConfig(user, arg, out status);
				case "GET_USER": return Item(user.Doc.DeepClone());
				case "UPDATE_USER": return Item(UpdateUser(user, JsonNode.Parse(body).AsObject()));
				case "GET_LEADERBOARDS": return Items(m_seed["leaderboards"].AsArray().Select(b => LeaderboardConfig(b)));
				case "GET_SCORES":
				case "GET_FRIENDS_SCORES": return Scores(user, arg, query, name == "GET_FRIENDS_SCORES", out status);
				case "PUT_SCORE": return PutScore(user, JsonNode.Parse(body), out status);
				case "LOG_TRANSACTIONS":
					JsonArray list = JsonNode.Parse(body)["transactions"]?.AsArray() ?? new JsonArray();
					user.Transactions.AddRange(list.Select(t => t.DeepClone()));
					return Item(JsonValue.Create(list.Count));
				case "CREATE_PURCHASE": return Purchase(JsonNode.Parse(body).AsObject(), out status);
				case "LOGIN": return Login(user, arg, (string)JsonNode.Parse(body)["providerToken"], out status);
				case "LOGOUT": return Logout(user, arg, out status);
				case "GET_REWARDS": return Items(user.Requested.Where(r => !user.Claimed.Contains(r)).Select(r => Reward(r).DeepClone()));
				case "REQUEST_REWARDS": return RequestReward(user, arg, out status);
				default: return ClaimReward(user, arg, out status);
			}
		}

		string Item(JsonNode item)
		{
			return new JsonObject { ["item"] = item, ["serverTime"] = Stamp(Now()) }.ToJsonString(s_json);
		}

		string Items(IEnumerable<JsonNode> items)
		{
			return new JsonObject { ["items"] = new JsonArray(items.ToArray()), ["serverTime"] = Stamp(Now()) }.ToJsonString(s_json);
		}

		User NewUser(string cognitoId)
		{
			string now = Stamp(Now());
			User u = new User { Id = Guid.NewGuid().ToString(), Token = Guid.NewGuid().ToString("N"), CognitoId = cognitoId };
			u.Doc = new JsonObject
			{
				["userId"] = u.Id, ["username"] = "Player" + (1000 + m_byToken.Count), ["country"] = "", ["createdAt"] = now, ["updatedAt"] = now,
				["facebook"] = new JsonObject { ["email"] = "", ["id"] = "", ["name"] = "" }, ["language"] = "", ["devices"] = new JsonArray()
			};
			m_byToken[u.Token] = u;
			return u;
		}

		// An old identity id maps to the account made for it; an unknown one moves to the caller's account or to a new one.
		string Migrate(string cognitoId, string token, out int status)
		{
			if (cognitoId == null)
			{
				status = 404;
				return Message("no identity id to migrate");
			}
			User user = m_byToken.Values.FirstOrDefault(u => u.CognitoId == cognitoId);
			if (user == null && token != null && m_byToken.TryGetValue(token, out user))
				user.CognitoId = cognitoId;
			if (user == null)
				user = NewUser(cognitoId);
			status = 200;
			return new JsonObject { ["item"] = user.Token }.ToJsonString(s_json);
		}

		string FacebookId(User u)
		{
			return (string)u.Doc["facebook"]?["id"] ?? "";
		}

		JsonNode UpdateUser(User user, JsonObject doc)
		{
			JsonObject facebook = doc["facebook"] as JsonObject ?? new JsonObject();
			facebook["id"] = FacebookId(user);
			doc["facebook"] = facebook;
			foreach (string key in new[] { "userId", "username", "createdAt" })
				doc[key] = user.Doc[key].DeepClone();
			doc["updatedAt"] = Stamp(Now());
			user.Doc = doc;
			return doc.DeepClone();
		}

		// 'Default' is the config of the caller's latest device platform and this stage, else of the stage.
		string AppConfig(User user, string id, out int status)
		{
			JsonObject configs = m_seed["appConfigs"].AsObject();
			if (id == "Default")
			{
				JsonArray devices = user.Doc["devices"] as JsonArray;
				string platform = devices != null && devices.Count > 0 ? (string)devices[devices.Count - 1]["platform"] : null;
				string stage = (string)m_config["stage"];
				id = !string.IsNullOrEmpty(platform) && configs.ContainsKey(platform.ToLowerInvariant() + "-" + stage)
					? platform.ToLowerInvariant() + "-" + stage : stage;
			}
			if (id == null || !configs.ContainsKey(id))
			{
				status = 404;
				return Message("no app config " + id);
			}
			status = 200;
			return Item(configs[id].DeepClone());
		}

		static DateTime WeekStart(DateTime now)
		{
			return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
		}

		JsonObject LeaderboardConfig(JsonNode board)
		{
			bool weekly = (string)board["dateType"] == "weekly";
			return new JsonObject
			{
				["leaderboardId"] = (string)board["leaderboardId"], ["dateType"] = (string)board["dateType"], ["scoreType"] = (string)board["scoreType"],
				["startTime"] = weekly ? Stamp(WeekStart(Now())) : (string)board["startTime"],
				["endTime"] = weekly ? Stamp(WeekStart(Now()).AddDays(7)) : (string)board["endTime"]
			};
		}

		JsonNode Board(string id)
		{
			return id == null ? null : m_seed["leaderboards"].AsArray().FirstOrDefault(b => (string)b["leaderboardId"] == id);
		}

		// Ranked entries of the board's current period; friends = players linked to facebook, plus the caller.
		List<Score> Ranked(JsonNode board, User user, bool friends)
		{
			JsonObject config = LeaderboardConfig(board);
			DateTime start = Parse((string)config["startTime"]), end = Parse((string)config["endTime"]);
			return m_scores[(string)board["leaderboardId"]]
				.Where(s => s.At >= start && s.At < end && (!friends || s.Owner == user || FbOf(s) != ""))
				.OrderByDescending(s => s.Value).ThenBy(s => s.At).ToList();
		}

		string FbOf(Score s)
		{
			return s.Owner != null ? FacebookId(s.Owner) : s.FacebookId ?? "";
		}

		JsonObject Entry(Score s, int position)
		{
			string name = s.Owner == null ? s.Name : (string)s.Owner.Doc["facebook"]?["name"];
			if (s.Owner != null && string.IsNullOrEmpty(name))
				name = (string)s.Owner.Doc["username"];
			return new JsonObject
			{
				["imageUrl"] = "", ["name"] = name, ["position"] = position, ["score"] = s.Value, ["facebookId"] = FbOf(s), ["updatedAt"] = Stamp(s.At)
			};
		}

		// startIndex is a 1-based rank (0 counts as 1); length and userRange are capped at 100.
		string Scores(User user, string id, IQueryCollection query, bool friends, out int status)
		{
			JsonNode board = Board(id);
			if (board == null)
			{
				status = 404;
				return Message("no leaderboard " + id);
			}
			int start, length, range;
			int.TryParse(query["startIndex"], out start);
			if (!int.TryParse(query["length"], out length))
				length = 10;
			int.TryParse(query["userRange"], out range);
			start = Math.Max(start, 1);
			length = Math.Clamp(length, 0, 100);
			range = Math.Clamp(range, 0, 100);
			List<Score> ranked = Ranked(board, user, friends);
			int mine = ranked.FindIndex(s => s.Owner == user);
			JsonArray entries = new JsonArray(), around = new JsonArray();
			for (int i = start - 1; i < ranked.Count && i < start - 1 + length; i++)
				entries.Add(Entry(ranked[i], i + 1));
			for (int i = Math.Max(mine - range, 0); mine >= 0 && i < ranked.Count && i <= mine + range; i++)
				around.Add(Entry(ranked[i], i + 1));
			status = 200;
			return Item(new JsonObject { ["entries"] = entries, ["leaderboardId"] = id, ["startIndex"] = start, ["userScore"] = around });
		}

		// Each board keeps the player's best score of its period ("highest"), or the latest one for other score types.
		string PutScore(User user, JsonNode body, out int status)
		{
			double value = body["score"].GetValue<double>();
			string[] ids = body["leaderboardIds"].AsArray().Select(i => (string)i).ToArray();
			if (ids.Length == 0 || ids.Any(i => Board(i) == null))
			{
				status = 404;
				return Message("no leaderboard among " + string.Join(", ", ids));
			}
			DateTime now = Now();
			List<JsonNode> saved = new List<JsonNode>();
			foreach (string id in ids)
			{
				JsonNode board = Board(id);
				Score mine = Ranked(board, user, false).FirstOrDefault(s => s.Owner == user);
				if (mine == null)
					m_scores[id].Add(mine = new Score { Owner = user, Value = value, At = now });
				else if ((string)board["scoreType"] != "highest" || value > mine.Value)
				{
					mine.Value = value;
					mine.At = now;
				}
				saved.Add(Entry(mine, Ranked(board, user, false).IndexOf(mine) + 1));
			}
			status = 200;
			return Items(saved);
		}

		// A receipt is valid once per transaction id; the product id is read from the store payload when it names one.
		string Purchase(JsonObject receipt, out int status)
		{
			string store = (string)receipt["Store"], id = (string)receipt["TransactionID"], payload = (string)receipt["Payload"];
			if (string.IsNullOrEmpty(store) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(payload))
			{
				status = 400;
				return Message("receipt lacks Store, TransactionID or Payload");
			}
			bool repeated = !m_purchases.Add(store + "/" + id);
			status = repeated ? 409 : 200;
			return new JsonObject
			{
				["message"] = repeated ? "transaction already validated" : "valid", ["statuscode"] = repeated ? "409" : "0", ["transactionId"] = id,
				["productId"] = ProductId(payload), ["decodedReceipt"] = payload, ["serverTime"] = Stamp(Now())
			}.ToJsonString(s_json);
		}

		static string ProductId(string payload)
		{
			try
			{
				JsonNode p = JsonNode.Parse(payload);
				if (p is JsonObject o && o["json"] is JsonValue inner && inner.TryGetValue(out string json))
					p = JsonNode.Parse(json);
				return (string)p?["productId"] ?? "";
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				return "";
			}
		}

		// The stand-in's facebook account id of a provider token: a stable number derived from the token.
		static string AccountOf(string providerToken)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(providerToken));
			return (1000000000000000UL + BitConverter.ToUInt64(hash, 0) % 9000000000000000UL).ToString(CultureInfo.InvariantCulture);
		}

		string Login(User user, string provider, string providerToken, out int status)
		{
			if (provider != "facebook")
			{
				status = 404;
				return Message("unknown provider " + provider);
			}
			if (string.IsNullOrEmpty(providerToken) || m_revokedProviderTokens.Contains(providerToken))
			{
				status = 401;
				return Message("provider token rejected");
			}
			string account = AccountOf(providerToken);
			User owner = m_byToken.Values.FirstOrDefault(u => FacebookId(u) == account);
			if (owner == null && FacebookId(user) != "")
			{
				status = 409;
				return Message("this user is linked to another facebook account");
			}
			if (owner == null)
			{
				owner = user;
				user.Doc["facebook"]["id"] = account;
			}
			owner.FacebookToken = providerToken;
			status = 200;
			return new JsonObject { ["item"] = owner.Token }.ToJsonString(s_json);
		}

		string Logout(User user, string provider, out int status)
		{
			if (provider != "facebook")
			{
				status = 404;
				return Message("unknown provider " + provider);
			}
			if (user.FacebookToken != null)
				m_revokedProviderTokens.Add(user.FacebookToken);
			user.FacebookToken = null;
			user.Doc["facebook"] = new JsonObject { ["email"] = "", ["id"] = "", ["name"] = "" };
			status = 200;
			return new JsonObject { ["item"] = user.Token }.ToJsonString(s_json);
		}

		JsonNode Reward(string id)
		{
			return id == null ? null : m_seed["rewards"].AsArray().FirstOrDefault(r => (string)r["rewardId"] == id);
		}

		string RequestReward(User user, string id, out int status)
		{
			JsonNode reward = Reward(id);
			DateTime now = Now();
			status = reward == null ? 404
				: now < Parse((string)reward["startDate"]) || now > Parse((string)reward["endDate"]) ? 406
				: user.Requested.Contains(id) ? 409 : 200;
			if (status != 200)
				return Message(status == 404 ? "no reward " + id : status == 406 ? "reward " + id + " is not active" : "reward " + id + " already requested or claimed");
			user.Requested.Add(id);
			return Item(reward.DeepClone());
		}

		string ClaimReward(User user, string id, out int status)
		{
			status = user.Claimed.Contains(id) ? 410 : id == null || !user.Requested.Contains(id) ? 404 : 200;
			if (status != 200)
				return Message(status == 410 ? "reward " + id + " already claimed" : "no requested reward " + id);
			user.Claimed.Add(id);
			return Item(Reward(id).DeepClone());
		}
	}
}
