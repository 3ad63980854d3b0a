using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DalmeTor.StartUp;
using FyberPlugin;
using IxvoVia.Adverts;
using IxvoVia.Adverts.AdvertRequests;
using IxvoVia.Adverts.Data;
using IxvoVia.Adverts.Interface;
using IxvoVia.Adverts.Provider;
using PriraRen.Skeleton.Adverts.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdvertTests
	{
		[Fact]
		public void AdvertsLoadShowAndHideThroughAdvertManager() { Isolated.Run(typeof(AdvertTests), nameof(Adverts)); }

		public static void Adverts()
		{
			Play.Scene("game");
			GCStartUpManager startup = UnityEngine.Object.FindObjectOfType<GCStartUpManager>();
			Play.Until(() => startup.StartupFinished, 60, "startup");
			Assert.True(Play.Logs.Has("Fyber: started for app YOUR_FYBER_APP_ID"));
			Assert.False(Play.Logs.Has("without a security token"));

			// A load made within 10 s of init fails at once with REQUEST_FAILURE, so this first
			// call reports the failure synchronously.
			AdvertRequest video = Request(AdvertTypeEnum.REWARDED_VIDEO);

			// Within 10 s of init (the real clock) a load fails at once; the caller loads again later.
			AdvertEventEnum? failure = null;
			video.LoadAd(null, e => failure = e);
			Assert.Equal(AdvertEventEnum.REQUEST_FAILURE, failure);
			bool loaded = false;
			Stopwatch clock = Stopwatch.StartNew();
			// Polling every 200 ms up to 12 s leaves 2 s past the 10 s block before the test gives
			// up.
			while (!loaded && clock.Elapsed.TotalSeconds < 12)
			{
				Thread.Sleep(200);
				video.LoadAd(() => loaded = true);
			}
			Assert.True(loaded && video.IsAdAvailable());

			// The second load is answered from the cache: offline, a new request would fail.
			EngineHost.Internet = false;
			Assert.True(Load(video));
			// An ad that is older than 5 minutes when shown is dropped.
			Assert.False(video.IsAdAvailable(TimeSpan.FromMinutes(5.1)));
			// The 5.1-minute check above already removed the cached ad, so a check with no offset
			// finds nothing.
			Assert.False(video.IsAdAvailable());
			// Offline the request errors; that does not block the next one for the zone.
			failure = null;
			video.LoadAd(null, e => failure = e);
			Assert.Equal(AdvertEventEnum.REQUEST_FAILURE, failure);
			EngineHost.Internet = true;
			// Back online, the load succeeds, so the earlier offline failure left nothing blocking
			// the zone.
			Assert.True(Load(video));

			video.ShowAd();
			// Showing takes the ad out of the cache.
			Assert.False(video.IsAdAvailable());
			Assert.True(Load(video));
			// This makes the second video report REWARDED_VIDEO_FAILURE instead of AD_COMPLETE in
			// the event list below.
			FyberStandIn.CloseNextAdEarly();
			video.ShowAd();
			AdvertRequest interstitial = Request(AdvertTypeEnum.INTERSTITIAL);
			Assert.True(Load(interstitial));
			interstitial.ShowAd();
			AdvertRequest wall = Request(AdvertTypeEnum.OFFER_WALL);
			Assert.True(Load(wall));
			wall.ShowAd();
			Assert.True(Play.Logs.Has("OFFER_WALL ad for placement DEFAULT, closes when an offer redirects"));
			// Turning this off changes only how the next offer wall is logged.
			AdvertManager.Instance.m_offerWallAutoClosed = false;
			Assert.True(Load(wall));
			wall.ShowAd();
			Assert.True(Play.Logs.Has("OFFER_WALL ad for placement DEFAULT, stays open when an offer redirects"));
			// Each show gives STARTED, an outcome and FINISHED, except the offer wall, which has
			// no outcome. A line ending ": STARTED (REWARDED_VIDEO)" is reduced to "STARTED
			// REWARDED_VIDEO".
			Assert.Equal(new[] {
				"STARTED REWARDED_VIDEO", "AD_COMPLETE REWARDED_VIDEO", "FINISHED REWARDED_VIDEO",
				"STARTED REWARDED_VIDEO", "REWARDED_VIDEO_FAILURE REWARDED_VIDEO", "FINISHED REWARDED_VIDEO",
				"STARTED INTERSTITIAL", "AD_COMPLETE INTERSTITIAL", "FINISHED INTERSTITIAL",
				"STARTED OFFER_WALL", "FINISHED OFFER_WALL", "STARTED OFFER_WALL", "FINISHED OFFER_WALL" },
				Play.Logs.Lines.Where(l => l.StartsWith("Log: Advert ")).Select(l => l.Substring(l.LastIndexOf(": ") + 2).Replace(" (", " ").TrimEnd(')')));

			// Banner: at the bottom, hidden; the next banner load destroys it, and that one goes at the top.
			AdvertRequest banner = Request(AdvertTypeEnum.BANNER);
			Assert.True(Load(banner));
			banner.ShowAd();
			Assert.True(Play.Logs.Has("showing banner for placement DEFAULT at the bottom"));
			banner.HideAd();
			Assert.True(Play.Logs.Has("banner for placement DEFAULT hidden"));
			// Hiding a banner does not destroy it.
			Assert.False(Play.Logs.Has("banner for placement DEFAULT destroyed"));
			AdvertManager.Instance.m_bannerPlacedAtBottom = false;
			Assert.True(Load(banner));
			Assert.True(Play.Logs.Has("banner for placement DEFAULT destroyed"));
			banner.ShowAd();
			Assert.True(Play.Logs.Has("showing banner for placement DEFAULT at the top"));
		}

		[Fact]
		public void SegmentationValuesAreSetAndSummarised() { Isolated.Run(typeof(AdvertTests), nameof(Segmentation)); }

		public static void Segmentation()
		{
			ISegmentationData data = new FyberSegmentationData();
			// With nothing set, the summary is only the closing line.
			Assert.Equal("\nEnd of report", data.GetUserSummary());
			data.SetUserConnectionType(NetworkReachability.ReachableViaLocalAreaNetwork);
			// NotReachable does not overwrite an earlier type, so the summary still says wifi.
			data.SetUserConnectionType(NetworkReachability.NotReachable);
			data.SetUserAge(31);
			// The arguments are longitude then latitude, as the summary shows Lat 52.25 and Long
			// 13.5.
			data.SetUserLocation(13.5, 52.25);
			data.SetUserInterests(new[] { "cats", "puzzles" });
			data.SetUserIapActivity(true);
			data.SetUserIapAmount(4.5f);
			data.SetUserSessionCount(12);
			data.SetUserAccountCreationTimestamp(1700000000000);
			data.SetUserLastSessionTimestamp(1800000000000);
			data.SetUserDevice("phone");
			data.SetUserAppVersion("1.0.0");
			data.SetCustomUserSegmentationValue("tier", "gold");
			// Every interest is followed by ", ", the last one too. Custom values are listed only
			// for the keys passed in.
			Assert.Equal("\nUser Connection: wifi\nUser Age: 31\nUser Location, Lat: 52.25, Long: 13.5\nUser is iap purchaser?: True" +
				"\nUser total iap spend: 4.5\nUser Session Count: 12\nUser Created: 1700000000000\nUser's last session : 1800000000000" +
				"\nUser's device: phone\nUser's App Version: 1.0.0\nUser's interests: cats, puzzles, " +
				"\n--- Custom Segmentation Values ---\nKey: tier Value: gold\nEnd of report", data.GetUserSummary(new[] { "tier" }));
			data.SetUserConnectionType(NetworkReachability.ReachableViaCarrierDataNetwork);
			Assert.StartsWith("\nUser Connection: three_g\n", data.GetUserSummary());
		}

		[Fact]
		public void AdCacheKeepsAdsPerTypeUntilTakenOrExpiredAtShowTime() { Isolated.Run(typeof(AdvertTests), nameof(AdCache)); }

		public static void AdCache()
		{
			var logs = new Logs();
			Fyber.With("app").Start();
			var cache = new FyberAdCache();
			Ad ad = NewAd(InterstitialRequester.Create());
			cache.CacheAd(ad, AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT);
			// The cache is keyed by type, so an interstitial does not count as a rewarded video.
			Assert.False(cache.HasAd(AdvertTypeEnum.REWARDED_VIDEO, AdvertTagEnum.DEFAULT));
			// Shown within 5 minutes of caching: kept, and looking does not take it out.
			Assert.True(cache.HasAd(AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT, TimeSpan.FromMinutes(4.9)));
			// Passing false leaves the ad cached; the default call below removes it, so a second
			// take gives null.
			Assert.Same(ad, cache.GetAd(AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT, false));
			Assert.Same(ad, cache.GetAd(AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT));
			Assert.Null(cache.GetAd(AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT));
			// Past the window at show time it is removed, even by a look.
			cache.CacheAd(ad, AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT);
			Assert.Null(cache.GetAd(AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT, false, TimeSpan.FromMinutes(5.1)));
			Assert.False(cache.HasAd(AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.DEFAULT));
			// A cached banner that is replaced is destroyed.
			Ad first = NewAd(BannerRequester.Create()), second = NewAd(BannerRequester.Create());
			cache.CacheAd(first, AdvertTypeEnum.BANNER, AdvertTagEnum.DEFAULT);
			cache.CacheAd(second, AdvertTypeEnum.BANNER, AdvertTagEnum.DEFAULT);
			// Only the replaced banner is destroyed, not the one that replaced it.
			Assert.Single(logs.Lines.FindAll(l => l.Contains("destroyed")));
			Assert.Same(second, cache.GetAd(AdvertTypeEnum.BANNER, AdvertTagEnum.DEFAULT));
		}

		[Fact]
		public void RequestCallbackCombinesListenersAndCachesTheAd() { Isolated.Run(typeof(AdvertTests), nameof(RequestCallback)); }

		public static void RequestCallback()
		{
			AdvertManager manager = new GameObject("Adverts").AddComponent<AdvertManager>();
			manager.Init();
			AdvertRequest request = Request(AdvertTypeEnum.INTERSTITIAL);
			var calls = new List<string>();
			var callback = new FyberRequestCallback(manager.GetComponent<FyberAdvertProvider>(), request,
				() => calls.Add("ok 1"), e => calls.Add("fail 1 " + e));
			callback.AddCallbackListeners(() => calls.Add("ok 2"), e => calls.Add("fail 2 " + e));
			callback.OnAdNotAvailable(AdFormat.INTERSTITIAL);
			callback.OnRequestError(RequestError.CONNECTION_ERROR);
			Assert.False(request.IsAdAvailable());
			callback.OnAdAvailable(NewAd(InterstitialRequester.Create()));
			Assert.True(request.IsAdAvailable() && request.ShouldRequestAd);
			// Each outcome reaches both listeners in the order they were added. A missing ad
			// reports NOT_AVAILABLE and a request error reports REQUEST_FAILURE.
			Assert.Equal(new[] { "fail 1 NOT_AVAILABLE", "fail 2 NOT_AVAILABLE", "fail 1 REQUEST_FAILURE", "fail 2 REQUEST_FAILURE",
				"ok 1", "ok 2" }, calls);
		}

		private static AdvertRequest Request(AdvertTypeEnum a_type)
		{
			return new AdvertRequest(new AdvertZoneConfig { m_advertType = a_type, m_advertTag = AdvertTagEnum.DEFAULT });
		}

		/// <summary>
		/// This is true only if the success callback runs during LoadAd itself; a callback that
		/// fires later counts as a failed load.
		/// </summary>
		private static bool Load(AbstractAdvertRequest a_request)
		{
			bool loaded = false;
			a_request.LoadAd(() => loaded = true);
			return loaded;
		}

		/// <summary>
		/// This relies on the requester answering within Request(). An error leaves the result
		/// null.
		/// </summary>
		private static Ad NewAd<T>(Requester<T> a_requester) where T : Requester<T>
		{
			var answer = new Answer();
			a_requester.WithCallback(answer).Request();
			return answer.m_ad;
		}

		private class Answer : FyberPlugin.RequestCallback
		{
			public Ad m_ad;
			public void OnAdAvailable(Ad a_ad) { m_ad = a_ad; }
			public void OnRequestError(RequestError a_error) { }
		}
	}
}
