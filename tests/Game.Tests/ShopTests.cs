using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DalmeTor.StartUp;
using IxvoVia.PopupManager;
using PriraRen.Skeleton.Argo;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;
using static Game.Tests.RewardTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class ShopTests
	{
		/// <summary>
		/// Waits for startup in frames only, without BootTests.Startup's real-time remote config
		/// wait.
		/// </summary>
		static GameObject Boot()
		{
			GameObject root = Play.Scene("game");
			Play.Until(() => Object.FindObjectOfType<GCStartUpManager>().StartupFinished, 60, "startup");
			return root;
		}

		static int[] Wallet(UserItemsData a_items)
		{
			return new[] { a_items.GetItemQuantity<ButterflyItem>(), a_items.GetItemQuantity<LegendaryCatTreatItem>(), a_items.GetItemQuantity<LivesItem>() };
		}

		[Fact]
		public void PromotionShowsPackAndBuysOnlyWhenPaid() { Isolated.Run(typeof(ShopTests), nameof(Promotion)); }

		public static void Promotion()
		{
			GameObject root = Boot();
			int refreshed = 0;
			// The declined purchase must add no refresh, so the total is one.
			UIManager.Instance.UIMessageManager.Subscribe(UIMessages.REFRESH_CURRENCY_UI, a_data => refreshed++);
			var offer = JsonUtility.FromJson<EasterSeasonalPromoOffer>("{\"item\":{\"m_itemID\":\"pack.starter\"},\"data\":{\"m_percentAmount\":30},"
				+ "\"m_title\":{\"mTerm\":\"Easter\"},\"m_subTitle\":{\"mTerm\":\"Egg hunt pack\"}}");
			// The sprite is set after parsing, outside the JSON.
			offer.data.m_promoSprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0, 0));
			PopUpManager.Instance.OpenPopUp(new PromotionPopupConfig { m_promoOffer = offer, m_dressingType = PopupDressingType.PROMOTION_POPUP });
			Transform popUp = Find(root.transform, "PopUp_PROMOTION_POPUP");
			Assert.Same(offer.data.m_promoSprite, Find(popUp, "PackImage").GetComponent<Image>().sprite);
			Assert.Equal(new[] { "30%", "Easter", "Egg hunt pack" }, new[] { Text(popUp, "Percent"), Text(popUp, "Title"), Text(popUp, "SubTitle") });
			Assert.Equal("$4.99", Find(popUp, "BuyButton").GetComponentInChildren<Text>().text);

			UserItemsData items = GameManager.Instance.GameItemConfig.GetData();
			int[] before = Wallet(items);
			Click(root, "BuyButton");
			Play.Until(() => Play.Logs.Has("PaymentDeclined"), 5, "the store's answer");
			Assert.True(popUp.gameObject.activeSelf);
			// A declined payment keeps the pop-up open and the wallet unchanged.
			Assert.Equal(before, Wallet(items));

			StoreStandIn.PayNextPurchase();
			Click(root, "BuyButton");
			Play.Until(() => !popUp.gameObject.activeSelf, 10, "the pop-up to close");
			Assert.True(Play.Logs.Has("path : '/prod/purchases"));
			// The starter pack adds 1000 butterflies, 10 legendary treats and 5 lives.
			Assert.Equal(new[] { before[0] + 1000, before[1] + 10, before[2] + 5 }, Wallet(items));
			Assert.True(items.DoesUserOwnItem(GameManager.Instance.GameItemConfig.GetItem<CharacterTrailItem>("trail.sparkle")));
			Assert.Equal(1, refreshed);
		}

		[Fact]
		public void PaidPurchaseBeforeArgoConnectsWaitsForIt() { Isolated.Run(typeof(ShopTests), nameof(QueuedReceipt)); }

		public static void QueuedReceipt()
		{
			Play.Scene("game");
			// Waits for the item config only, while Argo still awaits its connection.
			Play.Until(() => GCGameConfigManagerBase.Instance != null && GameManager.Instance.GameItemConfig != null, 30, "the item config");
			Assert.Equal(ArgoManager.ConnectionState.AWAITING_CONNECTION, ArgoManager.Instance.CurrentConnectionState);
			var results = new List<bool>();
			StoreStandIn.PayNextPurchase();
			GameManager.Instance.GameItemConfig.PurchaseItem(GameManager.Instance.GameItemConfig.GetItemData("pack.starter"), results.Add);
			// The paid receipt is held in Argo's queue; the callback stays silent until it is
			// validated.
			Assert.Empty(results);
			Assert.Single(ArgoManager.Instance.m_queuedReceiptValidations);
			Play.Until(() => results.Count > 0, 30, "the queued validation");
			Assert.Equal(new[] { true }, results);
			// From the starting wallet: 500 + 1000 butterflies, 0 + 10 treats, 5 + 5 lives.
			Assert.Equal(new[] { 1500, 10, 10 }, Wallet(GameManager.Instance.GameItemConfig.GetData()));
		}

		[Fact]
		public void DailyCatDealRollsOnceADayAndFillsItsTier() { Isolated.Run(typeof(ShopTests), nameof(DailyDeal)); }

		public static void DailyDeal()
		{
			GameObject root = Boot();
			GameItemsConfig config = GameManager.Instance.GameItemConfig;
			DailyCatOfferDetails deal = DailyPromoOfferFactory.GetDailyOfferDetails();
			CharacterSkinItem cat = config.GetItem<CharacterSkinItem>(deal.m_catID);
			// The deal is stored with today's weekday, 0 for Sunday.
			Assert.Equal((int)DateTime.Today.DayOfWeek, deal.m_offerDayOfWeek);
			Assert.Equal((CatSkinType)deal.m_catType, cat.CatSkinType);
			Assert.False(deal.m_disabled || config.GetData().DoesUserOwnItem(cat));
			// A second call on the same day gives the same instance.
			Assert.Same(deal, DailyPromoOfferFactory.GetDailyOfferDetails());
			// Tier types 0 to 2 each have a deal; type 3 has none.
			Assert.Equal(new[] { "deal.cat.common", "deal.cat.epic", "deal.cat.legendary", null },
				Enumerable.Range(0, 4).Select(t => DailyPromoOfferFactory.GetPromoOffer((CatSkinType)t)?.item.m_itemID));

			DailyCatPromoOffer offer = DailyPromoOfferFactory.GetPromoOffer(cat.CatSkinType);
			PopUpManager.Instance.OpenPopUp(new PromotionPopupConfig { m_promoOffer = offer, m_dressingType = PopupDressingType.DAILY_CAT_DEAL_POPUP });
			Transform popUp = Find(root.transform, "PopUp_DAILY_CAT_DEAL_POPUP");
			string[] layouts = { "CommonCatLayout", "RareCatLayout", "LegendaryCatLayout" };
			// Only the layout of the cat's tier is active.
			Assert.Equal(new[] { layouts[deal.m_catType] }, layouts.Where(l => Find(popUp, l).gameObject.activeSelf));
			Transform layout = Find(popUp, layouts[deal.m_catType]);
			string[] amounts = { "250 5 $0.99", "1000 10 $1.99", "2000 25 $2.99" };
			Assert.Equal(new[] { cat.Name, cat.Biography, "Daily Cat Deal", offer.SubTitle, amounts[deal.m_catType] },
				new[] { Text(layout, "CatName"), Text(layout, "CatBio"), Text(layout, "Title"), Text(layout, "SubTitle"),
					Text(layout, "Butterflies") + " " + Text(layout, "Gems") + " " + Find(popUp, "BuyButton").GetComponentInChildren<Text>().text });

			// Tomorrow, with every cat owned, the deal is disabled.
			foreach (GCGameItemBase skin in config.GetItemsData(typeof(CharacterSkinItem)))
				config.GetData().MarkItemAsOwned((CharacterSkinItem)skin);
			// Moving the stored day on forces a new roll: Saturday, 6, becomes (6 + 1) % 7 = 0.
			deal.m_offerDayOfWeek = ((int)DateTime.Today.DayOfWeek + 1) % 7;
			Assert.True(DailyPromoOfferFactory.GetDailyOfferDetails().m_disabled);
		}

		[Fact]
		public void DailyQuestClaimRollsPresentAndCountsDown() { Isolated.Run(typeof(ShopTests), nameof(DailyQuest)); }

		public static void DailyQuest()
		{
			GameObject root = Boot();
			Transform tab = Find(root.transform, "DailyQuestTab");
			UserMissionsData.MissionData quest = GameManager.Instance.MissionsManager.GetDailyQuestMissionData();
			// Progress is set directly; each click below shows the tab's current state.
			quest.m_progress = 40;
			Click(root, "DailyQuestButton");
			Assert.Equal("40/100", Text(tab, "Progress"));
			Assert.Equal(new[] { true, false, false }, new[] { "ActiveQuest", "QuestFinished", "WaitingForNextQuest" }.Select(n => Find(tab, n).gameObject.activeSelf));

			quest.m_progress = 100;
			Click(root, "DailyQuestButton");
			Assert.False(Find(tab, "Progress").gameObject.activeSelf);
			Click(root, "ClaimButton");
			Assert.True(GameManager.Instance.MissionsManager.GetDailyQuestMissionData().IsDispatched);
			Assert.True(Play.Logs.Has("Gatcha 'gatcha.free_present' rolled"));
			Assert.Equal(new[] { false, false, true }, new[] { "ActiveQuest", "QuestFinished", "WaitingForNextQuest" }.Select(n => Find(tab, n).gameObject.activeSelf));
			string countdown = Text(tab, "Countdown");
			Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), countdown);
			// Time to midnight: the lower bound allows 5 s elapsed, the upper bound is one day.
			Assert.InRange(TimeSpan.Parse(countdown).TotalSeconds, (DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds - 5, 86400);
		}

		[Fact]
		public void WalletStartsFromStaticDataAndSpendsOrRefuses() { Isolated.Run(typeof(ShopTests), nameof(Items)); }

		public static void Items()
		{
			Boot();
			GameItemsConfig config = GameManager.Instance.GameItemConfig;
			UserItemsData items = config.GetData();
			// Starting wallet: 500 butterflies, no legendary treats, 5 lives.
			Assert.Equal(new[] { 500, 0, 5 }, Wallet(items));
			var sparkle = config.GetItem<CharacterTrailItem>("trail.sparkle");
			var rainbow = config.GetItem<CharacterTrailItem>("trail.rainbow");
			var results = new List<bool>();
			config.PurchaseItem(rainbow, results.Add);
			config.PurchaseItem(sparkle, results.Add);
			config.PurchaseItem(sparkle, results.Add);
			// Rainbow is refused, sparkle is bought for all 500 butterflies, and a second sparkle
			// is refused.
			Assert.Equal(new[] { false, true, false }, results);
			Assert.Equal(new[] { 0, 0, 5 }, Wallet(items));
			Assert.Equal(new[] { true, false }, new[] { items.DoesUserOwnItem(sparkle), items.DoesUserOwnItem(rainbow) });
			// Only an owned item can be equipped.
			Assert.False(items.MarkItemAsEquiped(rainbow));
			Assert.True(items.MarkItemAsEquiped(sparkle));
			Assert.Equal("trail.sparkle", items.GetCurrentlyEquipedItemID<CharacterTrailItem>());

			// The purchase was saved.
			UserItemsData saved = new DataFactory<UserItemsData>("UserItemsData").Data;
			saved.Init(config.StaticItemData);
			Assert.Equal(new[] { 0, 0, 5 }, Wallet(saved));
			Assert.Equal(1, saved.GetNumItemOwned(typeof(CharacterTrailItem)));
		}
	}
}
