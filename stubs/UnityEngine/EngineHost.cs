// Stands in for the game engine's scripting API: the player loop (EngineHost, host side only), Time, Input, Debug, Application, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// The host's side of the engine: its settings (environment variables, read on first use) and the frame driver.
	public static class EngineHost
	{
		static string s_dataPath, s_appVersion, s_remoteConfig;
		static RuntimePlatform? s_platform;
		static bool? s_internet;
		static int? s_port;
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		static string Env(string name) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? null : v; }

		public static string DataPath
		{
			get { return s_dataPath ??= Path.GetFullPath(Env("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData")); }
			set { s_dataPath = value == null ? null : Path.GetFullPath(value); }
		}
		public static string AppVersion { get { return s_appVersion ??= Env("GAME_APP_VERSION") ?? "1.0.0"; } set { s_appVersion = value; } }
		public static RuntimePlatform Platform
		{
			get { return s_platform ??= Enum.Parse<RuntimePlatform>(Env("GAME_PLATFORM") ?? "Android", true); }
			set { s_platform = value; }
		}
		public static bool Internet
		{
			get { return s_internet ??= !string.Equals(Env("GAME_INTERNET"), "off", StringComparison.OrdinalIgnoreCase); }
			set { s_internet = value; }
		}
		public static int ServerPort
		{
			get { return s_port ??= int.Parse(Env("GAME_SERVER_PORT") ?? "5080", CultureInfo.InvariantCulture); }
			set { s_port = value; }
		}
		/// host=baseUrl pairs separated by ';'; "*" matches every host.
		public static string Hosts { get { return Env("GAME_HOSTS") ?? "*=http://127.0.0.1:" + ServerPort; } }
		/// Path of a JSON file {key: value} with the fetched remote-config values; null = none.
		public static string RemoteConfigPath { get { return s_remoteConfig ?? Env("GAME_REMOTE_CONFIG"); } set { s_remoteConfig = value; } }

		/// The base URL a host maps to, or null when the host is not mapped.
		internal static string MapHost(string host)
		{
			string any = null;
			foreach (string pair in Hosts.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq <= 0) continue;
				string key = pair.Substring(0, eq).Trim(), url = pair.Substring(eq + 1).Trim();
				if (string.Equals(key, host, StringComparison.OrdinalIgnoreCase)) return url;
				if (key == "*") any = url;
			}
			return any;
		}

		public static void PressKey(KeyCode key) { s_pressed.Add(key); }

		/// Runs one frame: Start for new behaviours, Update, coroutines, end of frame, pending destroys.
		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
			foreach (MonoBehaviour mb in MonoBehaviour.s_live.ToArray())
				if (mb.m_on && !mb.m_started && !mb.m_destroyed) mb.RunStart();
			foreach (MonoBehaviour mb in MonoBehaviour.s_live.ToArray())
				if (mb.m_on && mb.m_started && !mb.m_destroyed) mb.RunUpdate();
			Coroutine.RunPhase(false);
			Coroutine.RunPhase(true);
			while (s_destroyQueue.Count > 0)
			{
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				o.DestroyNow();
			}
		}

		/// Runs frames until the condition holds or maxSeconds of simulated time have passed; returns the condition.
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end) return false;
				RunFrame();
			}
			return true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60f;
		internal static int frameCount;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.s_down.Contains(key); }
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		internal static void LogException(Exception exception, Object context)
		{
			string trace = exception.StackTrace == null ? null : string.Join(Environment.NewLine,
				exception.StackTrace.Split(Environment.NewLine).Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_")));
			Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, trace);
		}

		static readonly object s_lock = new object();

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (s_lock) Console.WriteLine("[" + type + "] " + text + (stackTrace != null ? Environment.NewLine + stackTrace : ""));
			Application.RaiseLog(text, stackTrace ?? "", type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers == null) return;
			foreach (LogCallback h in handlers.GetInvocationList())
			{
				try { h(condition, stackTrace, type); }
				catch (Exception e) { Console.WriteLine("[Exception] " + e); }
			}
		}

		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; } }
		public static string version { get { return EngineHost.AppVersion; } }
		/// <summary>
		/// Fixed here; Unity gives the bundle identifier from the player settings.
		/// </summary>
		public static string identifier { get { return "com.example.game"; } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability
		{
			get { return EngineHost.Internet ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (c.Parent.Name != "") c = c.Parent;
				if (c.Name == "" || c.TwoLetterISOLanguageName == "en") return SystemLanguage.English;
				if (c.TwoLetterISOLanguageName == "zh") return SystemLanguage.Chinese;
				return Enum.TryParse(c.EnglishName.Split(' ', '(')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}
		/// <summary>
		/// Only logs; Unity opens the URL in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class SystemInfo
	{
		/// Stable for one data path: a hash of the machine and the data path.
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Changes whenever the data path changes, e.g. through GAME_DATA_PATH; Unity's id
				// belongs to the device.
				byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + EngineHost.DataPath));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
		public static string deviceModel { get { return Environment.MachineName + " (" + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + ")"; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}
}
