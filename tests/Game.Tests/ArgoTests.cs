using System;
using System.IO;
using System.Linq;
using DalmeTor.StartUp;
using Normeno.SDK.Argo.Models;
using Normeno.SDK.Argo.Unity;
using PriraRen.Skeleton.Argo;
using TMPro;
using UnityEngine;
using Xunit;
using State = PriraRen.Skeleton.Argo.ArgoManager.ConnectionState;

namespace Game.Tests
{
	[Collection("Argo")]
	public class ArgoTests
	{
		const string ArgKey = "ArgoTests.Arg", UserKey = "ArgoTests.User";

		/// <summary>
		/// The scenarios take no parameters, so their argument is passed through AppContext.
		/// </summary>
		internal static string Arg { get { return (string)AppContext.GetData(ArgKey); } }

		internal static void Run(Type a_type, string a_scenario, string a_arg = null)
		{
			AppContext.SetData(ArgKey, a_arg);
			Isolated.Run(a_type, a_scenario);
		}

		internal static ArgoManager Boot(string a_dataPath = null)
		{
			Play.Scene("game", a_dataPath);
			return Synced();
		}

		internal static ArgoManager Synced()
		{
			GCStartUpManager startup = UnityEngine.Object.FindObjectOfType<GCStartUpManager>();
			Play.Until(() => startup.StartupFinished && ArgoManager.Instance.CurrentConnectionState == State.USER_SYNCED, 60, "a synced start");
			return ArgoManager.Instance;
		}

		internal static UserV3 Fetch(ArgoUnitySDK a_sdk)
		{
			UserV3 user = null;
			a_sdk.GetUserData(u => user = u);
			Play.Until(() => user != null, 10, "the cloud user");
			return user;
		}

		static void Upload(ArgoUnitySDK a_sdk, UserV3 a_user)
		{
			bool done = false;
			a_sdk.SaveUserData(a_user, t => done = true);
			Play.Until(() => done, 10, "the upload");
		}

		static void Sync(ArgoManager a_argo)
		{
			a_argo.SyncDataWithArgo();
			Play.Until(() => a_argo.CurrentConnectionState == State.USER_SYNCED || a_argo.CurrentConnectionState == State.USER_SYNC_REQUIRED, 10, "the sync");
		}

		/// <summary>
		/// Counts uploads by matching request log lines, reading the list under its lock as the
		/// other reads here do.
		/// </summary>
		static int Puts { get { lock (Play.Logs.Lines) return Play.Logs.Lines.Count(l => l.Contains("path : '/prod/user/") && l.Contains("method : PUT")); } }

		static UserDataManager Profile { get { return ((SimonsCatGameConfigManager)GCGameConfigManagerBase.Instance).UserDataManager; } }

		static void SaveHighScore(int a_score)
		{
			Profile.UserData.m_highScore = a_score;
			Profile.Save(true);
		}

		// A current version connects (UP_TO_DATE), a new player registers, a returning one keeps its token.
		[Fact]
		public void NewPlayerRegistersAndReturningPlayerKeepsItsToken()
		{
			string path = Play.NewDataPath();
			Run(typeof(ArgoTests), nameof(StartUpToDate), path);
			string token = File.ReadAllText(Path.Combine(path, "Argo", "argo.cache"));
			Run(typeof(ArgoTests), nameof(StartUpToDate), path);
			Assert.Equal(token, File.ReadAllText(Path.Combine(path, "Argo", "argo.cache")));
		}

		public static void StartUpToDate()
		{
			// The directory exists only if an earlier run booted with this path, which makes this
			// the returning player.
			bool returning = Directory.Exists(Arg);
			ArgoManager argo = Boot(Arg);

			Assert.Equal(ArgoUnitySDK.APIStatus.UP_TO_DATE, argo.GetComponent<ArgoUnitySDK>().m_apiStatus);
			// Only a new player registers.
			Assert.Equal(!returning, Play.Logs.Has("path : '/prod/register'"));
			Assert.True(Play.Logs.Has("FirebaseAnalytics: user id " + argo.GetUserID()));
			if (returning)
				Assert.Equal(AppContext.GetData(UserKey), argo.GetUserID());
			AppContext.SetData(UserKey, argo.GetUserID());
		}

		// 207 -> soft update and boot goes on; 426 and 404 -> the force-update pop-up; 404 holds boot.
		[Theory]
		[InlineData("0.9.0")]
		[InlineData("0.8.0")]
		[InlineData("2.0.0")]
		public void OlderVersionsOpenTheirUpdatePopUp(string a_version) { Run(typeof(ArgoTests), nameof(StartOlderVersion), a_version); }

		public static void StartOlderVersion()
		{
			EngineHost.AppVersion = Arg;
			GameObject root = Play.Scene("game");
			// Only 0.9.0 gets the optional update; 0.8.0 and 2.0.0 get the required one.
			bool soft = Arg == "0.9.0";

			Play.Until(() => Play.Logs.Has("PopUpManager: showing"), 30, "an update pop-up");
			Assert.True(Play.Logs.Has(soft ? "showing GENERIC_SMALL_POPUP (HIGH) \"Update available\"" : "showing APP_UPDATE_POPUP (HIGH) \"Update required\""));
			if (soft)
			{
				Play.Until(() => ArgoManager.Instance.CurrentConnectionState == State.USER_SYNCED, 30, "the sync");
				Assert.Equal(ArgoUnitySDK.APIStatus.UPDATE_AVAILABLE, ArgoManager.Instance.GetComponent<ArgoUnitySDK>().m_apiStatus);
				// The optional update's store button opens the store and leaves the game open.
				Play.Click(root, "Update");
				Assert.True(Play.Logs.Has("Application.OpenURL: market://"));
				// After the store opens, no pop-up is left on screen.
				Assert.Null(Play.Shown());
				return;
			}
			// Frames run for 5 s to show that the state never leaves AWAITING_CONNECTION.
			EngineHost.RunUntil(() => false, 5);
			Assert.Equal(State.AWAITING_CONNECTION, ArgoManager.Instance.CurrentConnectionState);
			// Only 2.0.0 also keeps boot from finishing.
			if (Arg == "2.0.0")
				Assert.False(ArgoManager.Instance.IsBootFinished);
		}

		// An upgrading player's old-pool identity is migrated before the auth init, with no new registration.
		[Fact]
		public void OldPoolIdentityIsMigratedBeforeAuthInit() { Run(typeof(ArgoTests), nameof(MigrateOldIdentity)); }

		public static void MigrateOldIdentity()
		{
			string path = Play.NewDataPath(), oldId = "us-east-1:" + Guid.NewGuid();
			Directory.CreateDirectory(path);
			File.WriteAllText(Path.Combine(path, "UserProfileData.json"), "{\"m_highScore\":1234}");
			File.WriteAllText(Path.Combine(path, "cognito_identity_us-east-1_6f0c1d2e-0000-4000-8000-000000000002.txt"), oldId);

			Boot(path);

			int migrate, init;
			lock (Play.Logs.Lines)
			{
				migrate = Play.Logs.Lines.FindIndex(l => l.Contains("path : '/prod/migrate/" + oldId + "'"));
				init = Play.Logs.Lines.FindIndex(l => l.Contains("Argo Auth Init\n"));
			}
			// The migrate call must be found and must come before the auth init; if the init line
			// is missing, the range is empty and this fails.
			Assert.InRange(migrate, 0, init - 1);
			Assert.False(Play.Logs.Has("path : '/prod/register'"));
			// The high score from the profile file written before boot reaches the cloud save.
			Assert.Equal(1234, Fetch(ArgoManager.Instance.GetComponent<ArgoUnitySDK>()).gameData.m_userProfileData.m_highScore);
		}

		// The first sync uploads the local data (the analytics part has no fields to compare); then each SyncData branch without a conflict.
		[Fact]
		public void CloudSaveUploadsAndFollowsTheCloud() { Run(typeof(ArgoTests), nameof(CloudSave)); }

		public static void CloudSave()
		{
			ArgoManager argo = Boot();
			ArgoUnitySDK sdk = argo.GetComponent<ArgoUnitySDK>();
			GCGameConfigManagerBase config = GCGameConfigManagerBase.Instance;
			int changed = 0;
			ArgoManager.RegisterOnDataChangedCallback(() => changed++);

			GameData cloud = Fetch(sdk).gameData;
			Assert.Equal(JsonUtility.ToJson(Profile.UserData), JsonUtility.ToJson(cloud.m_userProfileData));
			Assert.Equal(JsonUtility.ToJson(config.GameItemConfig.GetData()), JsonUtility.ToJson(cloud.m_itemsData));
			// The quantity 500 matches the "Butterflies 500" shown on the local side of the
			// conflict panel.
			Assert.Contains("\"m_quantity\":500", JsonUtility.ToJson(cloud.m_itemsData));

			// Dirty, same time: uploaded. Clean, same time: nothing sent.
			config.MissionsConfig.GetData().m_dailyQuestMissionData.m_progress = 3;
			SaveHighScore(321);
			int puts = Puts;
			Sync(argo);
			// Exactly one PUT is sent, and the second sync below adds none.
			Assert.Equal(puts + 1, Puts);
			cloud = Fetch(sdk).gameData;
			Assert.Equal(new[] { 321, 3 }, new[] { cloud.m_userProfileData.m_highScore, cloud.m_missionsData.m_dailyQuestMissionData.m_progress });
			Sync(argo);
			Assert.Equal(puts + 1, Puts);

			// A local save made while an upload runs is uploaded by the next sync.
			SaveHighScore(322);
			argo.SyncDataWithArgo();
			// The wait is for the upload to be in progress, so that the next save happens during
			// it.
			Play.Until(() => argo.CurrentConnectionState == State.SAVING_TO_ARGO, 10, "the upload");
			SaveHighScore(323);
			Play.Until(() => argo.CurrentConnectionState == State.USER_SYNCED, 10, "the upload");
			Sync(argo);
			Assert.Equal(323, Fetch(sdk).gameData.m_userProfileData.m_highScore);

			// Clean, newer cloud save (another device): applied, listeners told; the user parts come back as sent.
			UserV3 other = Fetch(sdk);
			other.gameData.m_userProfileData.m_highScore = 777;
			other.userData.country = "GB";
			Upload(sdk, other);
			Sync(argo);
			Assert.Equal(State.USER_SYNCED, argo.CurrentConnectionState);
			Assert.Equal(777, Profile.UserData.m_highScore);
			// Only applying cloud data notifies listeners, and once.
			Assert.Equal(1, changed);
			Assert.Equal("GB", Fetch(sdk).userData.country);
		}

		// Dirty data and a newer cloud save -> SAVE_CONFLICT with both sides; local uploads, cloud applies.
		[Fact]
		public void ConflictShowsBothSavesAndResolves() { Run(typeof(ArgoTests), nameof(Conflict)); }

		public static void Conflict()
		{
			ArgoManager argo = Boot();
			System.Threading.Thread.Sleep(1000);
			ArgoUnitySDK sdk = argo.GetComponent<ArgoUnitySDK>();
			GameObject panel = UnityEngine.Object.FindObjectOfType<UIManager>().GetComponentInChildren<SaveConflictPanel>(true).gameObject;
			GameItemsConfig items = GameManager.Instance.GameItemConfig;
			int changed = 0;
			ArgoManager.RegisterOnDataChangedCallback(() => changed++);

			UserV3 other = Fetch(sdk);
			other.gameData.m_userProfileData.m_highScore = 888;
			// The cloud side is reset and then gains 100 butterflies and 5 lives: 500 + 100 = 600
			// and 5 + 5 = 10 against the local 500 and 5.
			other.gameData.m_itemsData.Init(items.StaticItemData);
			other.gameData.m_itemsData.AddConsumableItemAsCurrency(items.GetItem<ButterflyItem>("butterflies.100"));
			other.gameData.m_itemsData.AddConsumableItemAsCurrency(items.GetItem<LivesItem>("lives.5"));
			Upload(sdk, other);
			SaveHighScore(999);
			Sync(argo);

			Assert.Equal(State.USER_SYNC_REQUIRED, argo.CurrentConnectionState);
			Assert.True(panel.activeInHierarchy);
			// Each side shows when it was last saved: the local one at its last upload.
			Assert.Equal(new[] { argo.LastLocalDataSavedToArgoTime.ToString(), argo.LastCloudDataSaveTime.ToString() },
				new[] { "LocalSave", "CloudSave" }.Select(side => Play.Find(Play.Find(panel.transform, side), "Timestamp").GetComponent<TextMeshProUGUI>().text));
			Assert.Equal(new[] { "High score 999", "Butterflies 500", "Legendary treats 0", "Rare treats 0", "Common treats 0", "Skins 0", "Trails 0", "Lives 5" }, Rows(panel, "LocalSave"));
			Assert.Equal(new[] { "High score 888", "Butterflies 600", "Legendary treats 0", "Rare treats 0", "Common treats 0", "Skins 0", "Trails 0", "Lives 10" }, Rows(panel, "CloudSave"));

			Play.Click(panel, "LocalSaveButton");
			Play.Until(() => argo.CurrentConnectionState == State.USER_SYNCED, 10, "the upload");
			Assert.False(panel.activeInHierarchy);
			// Resolving the conflict returns to the main menu.
			Assert.True(Play.Logs.Has("UIManager: opening panel MAIN_MENU"));
			Assert.Equal(999, Fetch(sdk).gameData.m_userProfileData.m_highScore);

			other = Fetch(sdk);
			other.gameData.m_userProfileData.m_highScore = 555;
			Upload(sdk, other);
			SaveHighScore(444);
			Sync(argo);
			Assert.True(panel.activeInHierarchy);
			Play.Click(panel, "CloudSaveButton");
			Play.Until(() => argo.CurrentConnectionState == State.USER_SYNCED, 10, "the cloud data");
			Assert.Equal(555, Profile.UserData.m_highScore);
			// Choosing the local save did not notify; only this cloud choice did.
			Assert.Equal(1, changed);
		}

		static string[] Rows(GameObject a_panel, string a_side)
		{
			// The row children are named after the SaveDataType values 0 to 7, so eight rows are
			// read in enum order.
			return Enumerable.Range(0, 8).Select(i => Play.Find(Play.Find(a_panel.transform, a_side), ((SaveDataType)i).ToString())).Select(r =>
				Play.Find(r, "Name").GetComponent<TextMeshProUGUI>().text + " " + Play.Find(r, "Quantity").GetComponent<TextMeshProUGUI>().text).ToArray();
		}

		// The Argo example inits, loads the leaderboard configs and prints the first board's friends scores;
		// with its flag set it logs in with Facebook.
		[Fact]
		public void ArgoExamplePrintsFriendsScoresAndLogsInWithItsFlag()
		{
			Run(typeof(ArgoTests), nameof(ArgoExample));
			Run(typeof(ArgoTests), nameof(ArgoExample), "fb-" + Guid.NewGuid().ToString("N"));
		}

		public static void ArgoExample()
		{
			ArgoV2 example = Play.Scene("argo-v2").GetComponentInChildren<ArgoV2>();
			// The flag is set only when a token is passed.
			example.m_loginWithFacebook = Arg != null;
			example.m_accessToken = Arg;

			Play.Until(() => Play.Logs.Has("Log: {\"serverTime\":\"\",\"entries\":["), 10, "the friends scores");
			string scores;
			lock (Play.Logs.Lines) scores = Play.Logs.Lines.First(l => l.StartsWith("Log: {\"serverTime\":\"\",\"entries\":["));
			Assert.True(Play.Logs.Has("Platform ready with status : UP_TO_DATE"));
			Assert.Contains("\"name\":\"Mia\"", scores);
			// The friends list is filtered, so "Leo" must not appear in it.
			Assert.DoesNotContain("\"name\":\"Leo\"", scores);
			Assert.Contains("\"leaderboardId\":\"weekly_highscores\"", scores);
			// Waits up to 2 s for the login line; without the flag, it must not appear.
			Assert.Equal(Arg != null, EngineHost.RunUntil(() => Play.Logs.Has("Login successful"), 2));
			Assert.Equal(Arg != null, Play.Logs.Has("path : '/prod/login/facebook'"));
		}
	}
}
