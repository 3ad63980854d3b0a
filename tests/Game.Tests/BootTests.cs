using System;
using System.IO;
using System.Linq;
using System.Threading;
using DalmeTor.StartUp;
using Firebase.RemoteConfig;
using PriraRen.Skeleton.Analytics.Managers;
using PriraRen.Skeleton.Argo;
using UnityEngine;
using Xunit;
using static PriraRen.Skeleton.Analytics.Managers.RemoteConfigValueManager;

namespace Game.Tests
{
	public class BootTests
	{
		/// <summary>
		/// AppContext data carries one data path from the [Fact] into both isolated runs, so the
		/// second start finds what the first saved.
		/// </summary>
		const string DataPathKey = "BootTests.DataPath";
		/// <summary>
		/// Log prefix of each catalogue request; with a file name appended, Count gives the
		/// requests for that one file.
		/// </summary>
		const string CatalogueUrl = "S3 request to url: https://argo-cdn.game.example/items/";

		internal static void Startup(float a_seconds = 60)
		{
			GCStartUpManager startup = UnityEngine.Object.FindObjectOfType<GCStartUpManager>();
			// The remote config's fetch completes on a pool thread, while frames here outrun real time: that
			// step is waited for in real time, as it would be at the engine's pace.
			if (RemoteConfigManager.Instance != null)
			{
				Play.Until(() => Play.Logs.Has("init RemoteConfigManager"), 1, "the remote config step");
				// The result is not checked: after 5 s the wait just ends and the startup limit
				// below decides.
				SpinWait.SpinUntil(() => RemoteConfigManager.Instance.IsBootFinished, 5000);
			}
			Play.Until(() => startup.StartupFinished, a_seconds, "startup");
		}

		/// <summary>
		/// Locks Lines as the log handler does, since lines can arrive from another thread while
		/// counting.
		/// </summary>
		static int Count(string a_text) { lock (Play.Logs.Lines) return Play.Logs.Lines.Count(l => l.Contains(a_text)); }

		[Fact]
		public void GameBootsInOrderAndSyncs() { Isolated.Run(typeof(BootTests), nameof(GameBoots)); }

		public static void GameBoots()
		{
			Play.Scene("game");
			Startup();

			string[] steps = { "RemoteConfigManager", "AnalyticsManager", "BugsnagManager", "IBootDelayTest", "FacebookManager",
				"SimonsCatGameConfigManager", "ArgoManager", "GameConfigManager", "NotificationActionManager", "AdvertManager" };
			// IndexOf starts at 5 to skip the ": " after the level, so "Log: GCStartUpManager:
			// init ArgoManager after 0.1s" gives "init ArgoManager".
			string[] boot = Play.Logs.Lines.Where(l => l.Contains("GCStartUpManager: ")).Select(l => l.Substring(l.IndexOf(": ", 5) + 2).Split(" after")[0]).ToArray();
			// Steps never overlap: each logs init, then finished, before the next begins, and
			// "startup finished" comes last. A new step goes into steps in its place.
			Assert.Equal(steps.SelectMany(s => new[] { "init " + s, s + " finished" }).Append("startup finished"), boot);
			Assert.Equal(ArgoManager.ConnectionState.USER_SYNCED, ArgoManager.Instance.CurrentConnectionState);
			// Bugsnag is set up two frames after its Init; the delay step holds boot for its second.
			Assert.Equal(new[] { "production", "1.0.0" }, new[] { Bugsnag.ReleaseStage, Bugsnag.AppVersion });
			string delay = Play.Logs.Lines.Single(l => l.Contains("IBootDelayTest finished after "));
			// Invariant culture reads the decimal point on any locale; the delay must land between
			// 1 and 1.2 s.
			Assert.InRange(float.Parse(delay.Split("after ")[1].TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture), 1f, 1.2f);
			Assert.Equal(RemoteConfigManager.ConfigState.NEVER, RemoteConfigManager.Instance.GetConfigState());
		}

		[Fact]
		public void RemoteConfigValuesAreFetchedAndRead() { Isolated.Run(typeof(BootTests), nameof(RemoteConfig)); }

		public static void RemoteConfig()
		{
			string file = Path.GetTempFileName();
			// The delay is a string and the frequency a number; both read into numeric types
			// below. Valentines is absent, and reads false though its variable started true.
			File.WriteAllText(file, "{\"ItemConfigName\":\"items_v2\",\"ExperimentID\":\"exp7\",\"Advert_Interstitial_Frequency\":3,"
				+ "\"Advert_Interstitial_Session_Delay\":\"2.5\",\"Offer_Easter_Enabled\":true}");
			EngineHost.RemoteConfigPath = file;
			Play.Scene("game");
			Startup();

			RemoteConfigManager config = RemoteConfigManager.Instance;
			bool easter = false, valentines = true;
			long frequency = 0, badLong = 0;
			double delay = 0;
			string experiment = null;
			ConfigValue remote = default, fallback = default;
			Assert.True(config.TryGetConfigValue(m_easterEnabled, ref easter) && config.TryGetConfigValue(m_valentinesEnabled, ref valentines)
				&& config.TryGetConfigValue(m_advertInterstitialFrequency, ref frequency) && config.TryGetConfigValue(m_advertInterstitialSessionDelay, ref delay)
				&& config.TryGetConfigValue(m_experimentID, ref experiment) && config.TryGetConfigValue(m_experimentID, ref remote)
				&& config.TryGetConfigValue(m_valentinesStartDate, ref fallback));
			Assert.Equal((true, false, 3L, 2.5, "exp7"), (easter, valentines, frequency, delay, experiment));
			// ExperimentID came from the file; the valentines start date is absent and reports its
			// default.
			Assert.Equal((ValueSource.RemoteValue, ValueSource.DefaultValue, "10:10 15-02-1901"), (remote.Source, fallback.Source, fallback.StringValue));
			// "items_v2" does not read as a long, so the read fails and logs an error.
			Assert.False(config.TryGetConfigValue(m_itemsConfig, ref badLong));
			Assert.True(Play.Logs.Has("Error: The Parameter ItemConfigName"));
			Assert.Equal(RemoteConfigManager.ConfigState.CURRENT_SESSION, config.GetConfigState());
			Assert.True(Play.Logs.Has("FirebaseAnalytics: user property ExperimentID = exp7"));

			// The new catalogue name is not on the CDN: boot goes on past the step's timeout and the fetch is retried after 30 s.
			Assert.Equal(1, Count(CatalogueUrl + "items_v2.json"));
			Assert.True(Play.Logs.Has("GameConfigManager timed out after 10s"));
			Play.Until(() => Count(CatalogueUrl + "items_v2.json") == 2, 25, "the catalogue retry");
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "ItemsConfigDataFactory.json")));
		}

		[Fact]
		public void CatalogueIsDownloadedOnceAndServed()
		{
			AppContext.SetData(DataPathKey, Play.NewDataPath());
			Isolated.Run(typeof(BootTests), nameof(CatalogueDownload));
			Isolated.Run(typeof(BootTests), nameof(CatalogueServed));
		}

		public static void CatalogueDownload()
		{
			Play.Scene("game", (string)AppContext.GetData(DataPathKey));
			Startup();

			Assert.Equal(1, Count(CatalogueUrl + "items_v1.json"));
			string saved = Path.Combine(Application.persistentDataPath, "items.json");
			Assert.Equal(Resources.Load<TextAsset>("items_v1").text, File.ReadAllText(saved));
			Assert.Contains("\"items_v1\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ItemsConfigDataFactory.json")));
			// Marks the saved copy, so the next start shows which one it serves.
			File.WriteAllText(saved, File.ReadAllText(saved).Replace("\"10 Butterflies\"", "\"Ten Butterflies\""));
		}

		public static void CatalogueServed()
		{
			Play.Scene("game", (string)AppContext.GetData(DataPathKey));
			Startup();

			Assert.True(Play.Logs.Has("temp file name: items_v1 current file name: items_v1"));
			Assert.Equal(0, Count(CatalogueUrl));
			// The edited name shows the item came from the saved copy.
			Assert.Equal("Ten Butterflies", GameManager.Instance.GameItemConfig.GetItemData("butterflies.10").Name);
		}

		[Fact]
		public void OfflineBootGoesOnAndRetriesOnline() { Isolated.Run(typeof(BootTests), nameof(OfflineBoot)); }

		public static void OfflineBoot()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "{\"ExperimentID\":\"exp9\"}");
			EngineHost.RemoteConfigPath = file;
			EngineHost.Internet = false;
			Play.Scene("game");
			Startup();

			Assert.True(Play.Logs.Has("GameConfigManager timed out after 10s, forcing finish"));
			Assert.Equal(ArgoManager.ConnectionState.AWAITING_CONNECTION, ArgoManager.Instance.CurrentConnectionState);
			// A sync asked for before the first cloud save waits for the connection.
			ArgoManager.TrySyncDataWithArgo();
			Assert.Equal(ArgoManager.ConnectionState.AWAITING_CONNECTION, ArgoManager.Instance.CurrentConnectionState);
			Assert.Equal(RemoteConfigManager.ConfigState.NEVER, RemoteConfigManager.Instance.GetConfigState());
			string items = null;
			// With no fetch, ItemConfigName reads its default, items_v1.
			Assert.True(RemoteConfigManager.Instance.TryGetConfigValue(m_itemsConfig, ref items));
			Assert.Equal("items_v1", items);

			EngineHost.Internet = true;
			Play.Until(() => Play.Logs.Has("NetworkManager: running GrabRemoteConfig"), 25, "the remote config retry");
			Assert.True(SpinWait.SpinUntil(() => Play.Logs.Has("user property ExperimentID"), 5000));
			Assert.Equal(RemoteConfigManager.ConfigState.CURRENT_SESSION, RemoteConfigManager.Instance.GetConfigState());
			Play.Until(() => Play.Logs.Has("NetworkManager: running LoadNewFileDataTask"), 5, "the catalogue retry");
			// Argo still has no boot config: the catalogue fetch fails through the helper, which queues it again.
			Assert.Equal(new[] { "Error: Failed to get file: Argo is not initialised", "Log: NetworkManager: queued LoadNewFileDataTask, due in 30s" },
				Play.Logs.Lines.SkipWhile(l => !l.Contains("running LoadNewFileDataTask")).Skip(1).Take(2));
		}

		/// <summary>
		/// Uses m_key as both its data factory name and its remote config key, whose default is
		/// "v1"; it writes nothing to disk.
		/// </summary>
		public class NamedConfigHelper : AbstractGameConfigHelper
		{
			public string m_key;
			protected override string FilePath() { return "cfg"; }
			protected override string FileConfigDataFactoryName() { return m_key; }
			protected override string FileExtension() { return "json"; }
			protected override RemoteConfigValue GetRemoteConfigValue() { return new RemoteConfigValue(m_key, "v1"); }
			protected override void SaveDataToDisk(string a_data) { }
		}

		[Fact]
		public void ConfigManagerWaitsForEveryHelper() { Isolated.Run(typeof(BootTests), nameof(ConfigWait)); }

		public static void ConfigWait()
		{
			EngineHost.Internet = false;
			EngineHost.DataPath = Play.NewDataPath();
			// Ready.json names v1, the helpers' default, so "Ready" has a current file; "Missing"
			// has none and cannot fetch offline.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "Ready.json"), "{\"m_fileName\":\"v1\"}");
			GameObject go = new GameObject("Config");
			go.AddComponent<RemoteConfigManager>();
			Func<string[], GameConfigManager> manager = a_keys =>
			{
				GameConfigManager m = go.AddComponent<GameConfigManager>();
				// The private helper list is replaced by reflection, before Init.
				typeof(GameConfigManager).GetField("m_gameConfigHelpers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(m, a_keys.Select(k => { var h = go.AddComponent<NamedConfigHelper>(); h.m_key = k; return (AbstractGameConfigHelper)h; }).ToList());
				m.Init();
				return m;
			};
			GameConfigManager[] managers = { manager(new[] { "Ready", "Missing" }), manager(new[] { "Missing", "Ready" }), manager(new[] { "Ready", "Ready" }) };
			EngineHost.RunUntil(() => false, 2f);

			// One missing helper holds a manager back, first or second in its list; only the
			// all-ready one finishes.
			Assert.Equal(new[] { false, false, true }, managers.Select(m => m.IsBootFinished));
		}

		[Fact]
		public void RemoteConfigKeyRegistersOnce() { Isolated.Run(typeof(BootTests), nameof(KeyOnce)); }

		public static void KeyOnce()
		{
			Logs logs = new Logs();
			RemoteConfigValue first = new RemoteConfigValue("Key", "a"), second = new RemoteConfigValue("Key", "b");

			// The second value with the same key sets no default: "a" stays, and exactly one error
			// is logged.
			Assert.Equal(new[] { "Key", "Key", "Key" }, new[] { first.Name, second.Name, first.Name });
			Assert.True(first.DefaultSet);
			Assert.False(second.DefaultSet);
			Assert.Equal("a", FirebaseRemoteConfig.GetValue("Key").StringValue);
			Assert.Single(logs.Lines, l => l.StartsWith("Error: The requested key value of Key"));
		}
	}
}
