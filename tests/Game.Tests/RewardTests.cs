using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalmeTor.StartUp;
using IxvoVia.DeepLinking;
using IxvoVia.PlayerRewards;
using Normeno.SDK.Argo.Models;
using PriraRen.Skeleton.Argo;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class RewardTests
	{
		[Fact]
		public void RewardLinkGrantsBundleAndOpensPopUps() { Isolated.Run(typeof(RewardTests), nameof(RewardLink)); }

		public static void RewardLink()
		{
			GameObject root = Play.Scene("game");
			Link("rwrd", "REWARD1");
			// The link arrives before startup finishes; its pop-up comes only later.
			Assert.False(Object.FindObjectOfType<GCStartUpManager>().StartupFinished);

			Play.Until(() => Shown() == "New reward!", 60, "the reward pop-up");
			UserItemsData items = GameManager.Instance.GameItemConfig.GetData();
			// Starting wallet plus the rows: 500 + 100 + 100 = 700 butterflies, 5 + 5 = 10 lives.
			Assert.Equal(new[] { 700, 1, 10 }, new[] { items.GetItemQuantity<ButterflyItem>(), items.GetItemQuantity<RareCatTreatItem>(), items.GetItemQuantity<LivesItem>() });
			Assert.Equal(new[] { "100 Butterflies 100", "100 Butterflies 100", "Rare Cat Treat 1", "5 Extra Lives 5" }, Rows(root));

			// The startup fetch and the link's own fetch both list the reward, so it is claimed twice: the second gets a 410.
			while (Shown() != null) Click(root, "FirstButton");
			Link("rwrd", "REWARD1");
			Play.Until(() => Shown() == "Already claimed" && Play.Logs.Has("RequestReward: Reward already claimed"), 10, "the already-claimed pop-up (409)");
			Click(root, "FirstButton");
			Assert.Empty(Rows(root));
			Link("rwrd", "SUMMER2026");
			Play.Until(() => Shown() == "Reward expired", 10, "the expired pop-up (406)");
			Click(root, "FirstButton");
			Link("rwrd", "NOPE");
			Play.Until(() => Play.Logs.Has("Reward ID not found"), 10, "the 404 log");
			// A 404 only logs; no pop-up opens.
			Assert.Null(Shown());
			Link("foo", "bar");
			// An unknown key is rejected at once, without running a frame.
			Assert.True(Play.Logs.Has("invalid code \"bar\""));

			// A claim of a reward already claimed answers 410: the already-claimed pop-up.
			int claims = Play.Logs.Lines.Count(l => l.Contains("ClaimReward: Reward already claimed"));
			PlayerReward claimed = new PlayerReward { rewardId = "REWARD1", itemName = "Welcome Gift", gameItems = new RewardItem[0] };
			Object.FindObjectOfType<PlayerRewardManager>().OnArgoGetRewardsResponse_Success(new[] { claimed });
			Play.Until(() => Shown() == "Already claimed" && Play.Logs.Lines.Count(l => l.Contains("ClaimReward: Reward already claimed")) > claims, 10, "the already-claimed pop-up (410)");
			// The refused claim grants nothing: butterflies stay at 700.
			Assert.Equal(700, items.GetItemQuantity<ButterflyItem>());
			Assert.False(Play.Logs.Has("Exception"));
		}

		[Fact]
		public void TestScriptKeysOpenPopUpAndLogState() { Isolated.Run(typeof(RewardTests), nameof(TestScriptKeys)); }

		public static void TestScriptKeys()
		{
			GameObject root = Play.Scene("game");
			Play.Until(() => Object.FindObjectOfType<GCStartUpManager>().StartupFinished, 60, "startup");
			EngineHost.PressKey(KeyCode.C);
			// The key press is read on the next frame.
			EngineHost.RunFrame();
			Assert.Equal(new[] { "250 Butterflies 250", "10 Legendary Cat Treats 10" }, Rows(root));
			EngineHost.PressKey(KeyCode.D);
			EngineHost.RunFrame();
			Assert.True(Play.Logs.Has("NotificationState: EXECUTED"));
		}

		[Fact]
		public void LinkWhileNotSyncedIsBlockedAndStatesMap() { Isolated.Run(typeof(RewardTests), nameof(NotSynced)); }

		public static void NotSynced()
		{
			EngineHost.Internet = false;
			Play.Scene("game");
			Play.Until(() => Object.FindObjectOfType<GCStartUpManager>().StartupFinished, 60, "startup");
			Link("rwrd", "REWARD1");
			EngineHost.PressKey(KeyCode.D);
			Play.Until(() => Play.Logs.Has("NotificationState: BLOCKED"), 5, "key D's log");
			Assert.False(Play.Logs.Has("started request reward"));

			// Each connection state: syncing holds the link back, a failure drops it, synced runs it.
			var action = Object.FindObjectOfType<PlayerRewardNotificationAction>();
			PropertyInfo state = typeof(ArgoManager).GetProperty(nameof(ArgoManager.CurrentConnectionState));
			var seen = new List<string>();
			// Enum.GetValues yields the states in value order; the expected list follows that
			// order, so a new state goes in at its place.
			foreach (ArgoManager.ConnectionState s in System.Enum.GetValues(typeof(ArgoManager.ConnectionState)))
			{
				state.SetValue(ArgoManager.Instance, s);
				seen.Add(s + "=" + action.GetActionState());
			}
			Assert.Equal(new[] { "AWAITING_CONNECTION=BLOCKED", "CONNECTED=BLOCKED", "USER_SYNC_REQUIRED=BLOCKED", "USER_SYNCED=EXECUTED",
				"CONNECTION_FAILED=DISCARD", "FETCH_USER_DATA=BLOCKED", "AWAITING_USER_DATA=BLOCKED", "GET_USER_DATA_FAILED=DISCARD",
				"SAVE_USER_DATA_FAILED=DISCARD", "SAVING_TO_ARGO=BLOCKED" }, seen);
		}

		[Fact]
		public void LinksWaitInOrderAndDeferredActionsRetry() { Isolated.Run(typeof(RewardTests), nameof(LinkOrder)); }

		public static void LinkOrder()
		{
			Play.Scene("game");
			var links = Object.FindObjectOfType<NotificationActionManager>();
			var shop = new GameObject("ShopAction").AddComponent<DeferringAction>();
			((List<AbstractNotificationAction>)typeof(NotificationActionManager).GetField("m_actions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(links)).Add(shop);
			Link("a", "1");
			Link("b", "2");
			Link("rdir", "shop");
			Link("rdir", "other");
			// Links sent before startup wait for it; only rdir with value shop matches
			// DeferringAction's name, and the rest log as invalid in the order sent.
			Play.Until(() => Object.FindObjectOfType<GCStartUpManager>().StartupFinished, 60, "startup");

			List<string> invalid = Play.Logs.Lines.Where(l => l.Contains("invalid code")).ToList();
			Assert.Equal(new[] { "\"1\"", "\"2\"", "\"other\"" }, invalid.Select(l => l.Substring(l.IndexOf('"'))));
			Assert.Equal(new[] { "shop" }, shop.Values);
			// Startup's call was deferred; the next two return DEFERRED then EXECUTED, and the
			// third call no longer reaches it, so Values stops at three.
			links.ProcessBlockedAction(shop);
			links.ProcessBlockedAction(shop);
			links.ProcessBlockedAction(shop);
			Assert.Equal(new[] { "shop", "shop", "shop" }, shop.Values);
		}

		/// Named "rdirshop"; defers its first two calls, then runs.
		public class DeferringAction : AbstractNotificationAction
		{
			public readonly List<string> Values = new List<string>();
			public override void Init(NotificationActionManager a_manager) { }
			public override string ActionName() { return "rdirshop"; }
			public override NotificationActionState HandleEventAction(string a_value, params object[] a_data)
			{
				Values.Add(a_value);
				return Values.Count < 3 ? NotificationActionState.DEFERRED : NotificationActionState.EXECUTED;
			}
		}

		[Fact]
		public void MarketingRewardBundlesOneEntryPerUnit()
		{
			var item = new MarketingRewardItem("gift", new GCGameItemBase[] { new ButterflyItem() });
			item.AddBundledItem("treat.rare", 3);
			item.AddBundledItem("life", 0);
			item.AddBundledItem("life", -1);
			// Quantity 3 gives three entries; 0 and -1 add none. The leading null is the butterfly
			// item passed in.
			Assert.Equal(new string[] { null, "treat.rare", "treat.rare", "treat.rare" }, item.BundleItemsData.Select(b => b.ItemID));
			Assert.Equal("IxvoVia.PlayerRewards.MarketingRewardItem", item.ItemType);
		}

		internal static void Link(string a_key, string a_value)
		{
			Object.FindObjectOfType<NotificationActionManager>().ReceiveNotificationData(new Dictionary<string, string> { { a_key, a_value } }, NotificationType.DYNAMIC_LINK);
		}

		internal static string Text(Transform a_parent, string a_name) { return Find(a_parent, a_name).GetComponent<TextMeshProUGUI>().text; }

		/// <summary>
		/// Only active rows count, each read as "Name Amount".
		/// </summary>
		static string[] Rows(GameObject a_root)
		{
			Transform list = Find(a_root.transform, "Items");
			return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i)).Where(r => r.gameObject.activeSelf)
				.Select(r => Text(r, "Name") + " " + Text(r, "Amount")).ToArray();
		}
	}
}
