// Stands in for the Facebook SDK for Unity: sign-in (Facebook.Unity) and its MiniJSON parser (Facebook.MiniJSON).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		internal AccessToken(string tokenString) { TokenString = tokenString; }

		public string TokenString { get; private set; }
	}

	public interface ILoginResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		AccessToken AccessToken { get; }
	}

	public static class FB
	{
		static Action<bool> s_onHideUnity;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			// Initialization is done before Init returns and onInitComplete runs at once; the real
			// SDK completes it later.
			IsInitialized = true;
			s_onHideUnity = onHideUnity;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
		{
			// The login dialog covers the game while it is open.
			if (s_onHideUnity != null)
				s_onHideUnity(false);
			LoginResult result = Interlocked.Exchange(ref FacebookStandIn.s_nextLogin, null);
			if (result == null && Application.internetReachability == NetworkReachability.NotReachable)
				result = new LoginResult { Error = "The Internet connection appears to be offline." };
			if (result == null)
			{
				string token = Interlocked.Exchange(ref FacebookStandIn.s_nextToken, null) ?? "EAA" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
				result = new LoginResult { AccessToken = new AccessToken(token) };
				result.RawResult = new JsonObject
				{
					["access_token"] = token,
					["granted_permissions"] = new JsonArray(permissions.Select(p => (JsonNode)p).ToArray())
				}.ToJsonString();
				AccessToken.CurrentAccessToken = result.AccessToken;
			}
			if (s_onHideUnity != null)
				s_onHideUnity(true);
			if (callback != null)
				callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}
	}

	/// Stand-in only: lets a test choose what the next login answers.
	public static class FacebookStandIn
	{
		internal static LoginResult s_nextLogin;
		internal static string s_nextToken;

		public static void FailNextLogin(string error)
		{
			s_nextLogin = new LoginResult { Error = error, RawResult = new JsonObject { ["error"] = error }.ToJsonString() };
		}

		public static void CancelNextLogin()
		{
			s_nextLogin = new LoginResult { Cancelled = true, RawResult = "{\"cancelled\":true}" };
		}

		/// The next successful login gets this token string instead of a fresh one.
		public static void UseTokenOnNextLogin(string tokenString)
		{
			s_nextToken = tokenString;
		}
	}

	class LoginResult : ILoginResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public AccessToken AccessToken { get; set; }
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// Objects, arrays, strings, whole numbers (long), other numbers (double), booleans and null; null for text that is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				return Convert(JsonNode.Parse(json));
			}
			catch (Exception)
			{
				return null;
			}
		}

		static object Convert(JsonNode node)
		{
			if (node == null)
				return null;
			JsonObject obj = node as JsonObject;
			if (obj != null)
			{
				var dict = new Dictionary<string, object>();
				foreach (KeyValuePair<string, JsonNode> entry in obj)
					dict[entry.Key] = Convert(entry.Value);
				return dict;
			}
			JsonArray array = node as JsonArray;
			if (array != null)
				return array.Select(Convert).ToList();
			JsonValue value = (JsonValue)node;
			switch (value.GetValueKind())
			{
				case JsonValueKind.String: return value.GetValue<string>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
			}
			string text = value.ToJsonString();
			long whole;
			if (text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
				return whole;
			return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
