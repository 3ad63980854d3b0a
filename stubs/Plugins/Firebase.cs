// Stands in for Firebase analytics (user properties and id, logged) and Firebase remote config (defaults, fetch from the GAME_REMOTE_CONFIG file, activate).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void SetUserProperty(string name, string property)
		{
			// Only logs; nothing is sent to Firebase Analytics.
			Debug.Log("FirebaseAnalytics: user property " + name + " = " + property);
		}

		public static void SetUserId(string userId)
		{
			Debug.Log("FirebaseAnalytics: user id " + userId);
		}
	}
}

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus { Success, Failure, Pending }

	public enum ValueSource { StaticValue, DefaultValue, RemoteValue }

	public class ConfigInfo
	{
		readonly DateTime? m_fetchTime;

		internal ConfigInfo(LastFetchStatus status, DateTime? fetchTime)
		{
			LastFetchStatus = status;
			m_fetchTime = fetchTime;
		}

		public LastFetchStatus LastFetchStatus { get; private set; }

		/// The time of the last successful fetch; there is none before one has succeeded.
		public DateTime FetchTime
		{
			get
			{
				if (m_fetchTime == null)
					throw new InvalidOperationException("No remote config fetch has succeeded yet");
				return m_fetchTime.Value;
			}
		}
	}

	public struct ConfigValue
	{
		readonly string m_value;

		internal ConfigValue(string value, ValueSource source)
		{
			m_value = value ?? "";
			Source = source;
		}

		public ValueSource Source { get; private set; }

		public string StringValue { get { return m_value ?? ""; } }

		public long LongValue { get { return long.Parse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture); } }

		public double DoubleValue { get { return double.Parse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture); } }

		public bool BooleanValue
		{
			get
			{
				switch (StringValue.Trim().ToLowerInvariant())
				{
					case "1": case "true": case "t": case "yes": case "y": case "on": return true;
					case "0": case "false": case "f": case "no": case "n": case "off": case "": return false;
				}
				throw new FormatException("\"" + StringValue + "\" is not a boolean value");
			}
		}
	}

	/// Fetch callers may run on another thread (task continuations), so the state is locked.
	public static class FirebaseRemoteConfig
	{
		static readonly object s_lock = new object();
		static readonly Dictionary<string, string> s_defaults = new Dictionary<string, string>();
		static Dictionary<string, string> s_active = new Dictionary<string, string>();
		static Dictionary<string, string> s_fetched;
		static LastFetchStatus s_status = LastFetchStatus.Pending;
		static DateTime? s_fetchTime;

		public static ConfigInfo Info { get { lock (s_lock) return new ConfigInfo(s_status, s_fetchTime); } }

		/// Adds the given defaults to those already set.
		public static void SetDefaults(IDictionary<string, object> defaults)
		{
			lock (s_lock)
				foreach (KeyValuePair<string, object> entry in defaults)
					s_defaults[entry.Key] = System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
		}

		public static ConfigValue GetValue(string key)
		{
			lock (s_lock)
			{
				string value;
				if (s_active.TryGetValue(key, out value))
					return new ConfigValue(value, ValueSource.RemoteValue);
				if (s_defaults.TryGetValue(key, out value))
					return new ConfigValue(value, ValueSource.DefaultValue);
				return new ConfigValue("", ValueSource.StaticValue);
			}
		}

		public static Task FetchAsync()
		{
			return FetchAsync(TimeSpan.FromHours(12));
		}

		/// Values fetched within cacheExpiration are kept; otherwise the values file is read again.
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			lock (s_lock)
			{
				if (s_status == LastFetchStatus.Success && DateTime.Now - s_fetchTime.Value < cacheExpiration)
					return Task.CompletedTask;
				try
				{
					// Reads a local file instead of the Firebase servers, and the task returned is
					// already complete; the real fetch completes later.
					s_fetched = ReadValues();
					s_status = LastFetchStatus.Success;
					s_fetchTime = DateTime.Now;
					return Task.CompletedTask;
				}
				catch (Exception e)
				{
					s_status = LastFetchStatus.Failure;
					return Task.FromException(e);
				}
			}
		}

		/// Makes the last fetched values the active ones; false when nothing new was fetched.
		public static bool ActivateFetched()
		{
			lock (s_lock)
			{
				if (s_fetched == null)
					return false;
				s_active = s_fetched;
				s_fetched = null;
				return true;
			}
		}

		static Dictionary<string, string> ReadValues()
		{
			string path = EngineHost.RemoteConfigPath;
			if (Application.internetReachability == NetworkReachability.NotReachable)
				throw new IOException("Remote config fetch failed: no network");
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				throw new IOException("Remote config fetch failed: no values file (GAME_REMOTE_CONFIG)");
			JsonObject obj = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
			if (obj == null)
				throw new FormatException("Remote config values file is not a JSON object: " + path);
			var values = new Dictionary<string, string>();
			foreach (KeyValuePair<string, JsonNode> entry in obj)
			{
				JsonValue value = entry.Value as JsonValue;
				values[entry.Key] = value != null && value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : entry.Value?.ToJsonString() ?? "";
			}
			return values;
		}
	}
}
