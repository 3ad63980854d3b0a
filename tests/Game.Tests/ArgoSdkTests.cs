using System;
using System.Collections;
using System.IO;
using System.Web;
using Amazon.Runtime;
using Normeno.SDK.Argo;
using Normeno.SDK.Argo.Models;
using Normeno.SDK.Argo.Unity;
using PriraRen.Skeleton.Argo;
using UnityEngine;
using Xunit;
using ZALVOTEC.Amazon;
using ZALVOTEC.Models;
using Status = Normeno.SDK.Argo.ArgoAuthFacade.LoginStatus;

namespace Game.Tests
{
	/// <summary>
	/// xUnit runs classes in one collection one after another, so these tests never run alongside
	/// ArgoTests.
	/// </summary>
	[Collection("Argo")]
	public class ArgoSdkTests
	{
		// The public calls on the game scene's ArgoManager / ArgoUnitySDK.
		[Fact]
		public void ArgoManagerPublicCallsReachTheBackend() { ArgoTests.Run(typeof(ArgoSdkTests), nameof(PublicCalls)); }

		public static void PublicCalls()
		{
			string validated = null, receipt = new UnityPurchaseReceipt { Store = "GooglePlay", TransactionID = Guid.NewGuid().ToString(), Payload = "{\"productId\":\"pack.small\"}" }.ToString();
			Play.Scene("game");
			ArgoManager.Instance.ValidatePurchase(receipt, r => validated = r);
			// The validation is queued while Argo is not yet synced, and the queue is drained once
			// it is.
			Assert.Single(ArgoManager.Instance.m_queuedReceiptValidations);
			ArgoManager argo = ArgoTests.Synced();
			ArgoUnitySDK sdk = argo.GetComponent<ArgoUnitySDK>();
			Play.Until(() => validated != null, 10, "the receipt validation");
			Assert.Contains("\"productId\":\"pack.small\"", validated);
			Assert.Empty(argo.m_queuedReceiptValidations);

			// The Substring assumes the URL starts with exactly this prefix; only the query part
			// is parsed.
			var query = HttpUtility.ParseQueryString(argo.GetNewsletterUrl().Substring("https://newsletter.game.example/signup?".Length));
			// Both the keys and their order are checked.
			Assert.Equal(new[] { "AppVersion", "Model", "OS", "Memory", "Processors", "UserId", "AdID", "Language" }, query.AllKeys);
			Assert.Equal(new[] { "1.0.0", SystemInfo.deviceModel, SystemInfo.operatingSystem, argo.GetUserID() },
				new[] { query["AppVersion"], query["Model"], query["OS"], query["UserId"] });

			Config config = null;
			int missing = 0;
			bool logged = false;
			sdk.GetAppConfig("Default", c => config = c);
			// An unknown config id fails with status 404. The counter starts at 0, so the wait
			// below ends only once the error has arrived.
			sdk.GetAppConfig("nope", null, e => missing = e.statusCode);
			sdk.LogTransactions(new[] { new Transaction { configID = "c1", receivedItemIDs = new[] { "butterflies.100" }, sourceItemID = "s", timestamp = "1", uniqueID = "u1" } }, () => logged = true);
			Play.Until(() => config != null && missing != 0 && logged, 10, "app config and transactions");
			Assert.Equal(404, missing);
			PlayerReward[] rewards = null;
			// GetRewards is chained into the reward callback so that it runs after the reward
			// request has completed.
			sdk.RequestReward(new RequestPlayerReward { rewardId = "REWARD1" }, r => sdk.GetRewards(l => rewards = l));
			Play.Until(() => rewards != null, 10, "the rewards");
			Assert.Equal("2026-01-01T00:00:00.000Z", rewards[0].startDate);
			Assert.Equal(new DateTime(2026, 12, 14, 5, 0, 0, DateTimeKind.Utc),
				JsonUtility.FromJson<ApiResponse<Config>>("{\"serverTime\":\"2026-12-14T05:00:00.000Z\"}").ServerTime.ToUniversalTime());

			// Init again, twice as a retry: OnInitComplete is raised once, for the new config.
			int inits = 0;
			sdk.OnInitComplete += (s, p) => inits++;
			sdk.Init();
			sdk.Init();
			Play.Until(() => inits > 0, 10, "the init");
			// Frames run for one more second, so that a late second OnInitComplete would still be
			// counted.
			EngineHost.RunUntil(() => false, 1);
			Assert.Equal(1, inits);

			Status? status = null;
			sdk.Login(ArgoAuthFacade.Providers.facebook, "fb-" + Guid.NewGuid().ToString("N"), s => status = s);
			Play.Until(() => status != null, 10, "the login");
			Assert.NotEqual("", ArgoTests.Fetch(sdk).FacebookId);
			argo.LogOut();
			// One frame is needed for the logout to reach the cloud user.
			EngineHost.RunFrame();
			Assert.Equal("", ArgoTests.Fetch(sdk).FacebookId);
		}

		// The login status follows the login response (same token, 409, 401, another player's token); reset registers anew.
		[Fact]
		public void LoginStatusFollowsTheLoginResponse() { ArgoTests.Run(typeof(ArgoSdkTests), nameof(LoginStatuses)); }

		public static void LoginStatuses()
		{
			Play.Scene("argo-v2");
			ArgoUnitySDK sdk = UnityEngine.Object.FindObjectOfType<ArgoUnitySDK>();
			Play.Until(() => Play.Logs.Has("Platform Init Complete"), 10, "the platform");
			string facebook = "fb-" + Guid.NewGuid().ToString("N"), token = CachedToken();

			Assert.Equal(Status.Success, Login(sdk, facebook));
			Assert.Equal(Status.Success, Login(sdk, facebook));
			Assert.Equal(Status.IdentityConflict, Login(sdk, "fb-" + Guid.NewGuid().ToString("N")));
			Assert.Equal(Status.TokenExpired, Login(sdk, ""));

			bool reset = false;
			sdk.Reset(() => reset = true);
			Play.Until(() => reset, 10, "the reset");
			// Reset registers anew, which replaces the cached token.
			Assert.NotEqual(token, CachedToken());
			Assert.Equal(Status.IdentityChange, Login(sdk, facebook));
			// Logging in with the first account brings back the original token, reported as
			// IdentityChange.
			Assert.Equal(token, CachedToken());
		}

		static Status Login(ArgoUnitySDK a_sdk, string a_token)
		{
			Status? status = null;
			a_sdk.Login(ArgoAuthFacade.Providers.facebook, a_token, s => status = s);
			Play.Until(() => status != null, 10, "the login");
			return status.Value;
		}

		/// <summary>
		/// The file content is trimmed, so surrounding whitespace does not affect the comparison.
		/// </summary>
		static string CachedToken() { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Argo", "argo.cache")).Trim(); }

		// 200 -> success with the body; another code -> failure with it; a network error -> failure with -1.
		[Fact]
		public void ApiHandlerResolvesEachOutcome() { ArgoTests.Run(typeof(ArgoSdkTests), nameof(HandlerOutcomes)); }

		public static void HandlerOutcomes()
		{
			// The handler is used without a scene, so the server port and a fresh data path are
			// set here.
			EngineHost.ServerPort = Play.ServerPort;
			EngineHost.DataPath = Play.NewDataPath();
			AWSAPIHandler handler = new AWSAPIHandler("argo-api.game.example", "us-east-1", new ImmutableCredentials("AKID", "secret", "session"));
			string body = null;
			HTTPResponse failure = new HTTPResponse();

			Drive(handler.Request("/prod/register", AWSAPIHandler.Method.GET, "", null, b => body = b, f => failure = f));
			Assert.StartsWith("{\"item\":", body);
			Drive(handler.Request("/prod/user/nobody", AWSAPIHandler.Method.GET, "", null, b => body = null, f => failure = f));
			Assert.Equal(403, failure.statusCode);
			Assert.Contains("unknown auth token", failure.body);
			// A DELETE with a body is sent (the backend has no DELETE route); a PUT without one fails with no response.
			Drive(handler.Request("/prod/user/nobody", AWSAPIHandler.Method.DELETE, "", "{}", b => body = null, f => failure = f));
			Assert.Equal(405, failure.statusCode);
			Drive(handler.Request("/prod/user/nobody", AWSAPIHandler.Method.PUT, "", null, b => body = null, f => failure = f));
			Assert.Equal(-1, failure.statusCode);
			EngineHost.Internet = false;
			Drive(handler.Request("/prod/register", AWSAPIHandler.Method.GET, "", null, b => body = null, f => failure = f));
			Assert.Equal(-1, failure.statusCode);
			Assert.False(string.IsNullOrEmpty(failure.unityError));
			Assert.Contains("statusCode: -1", failure.ToString());
			// Every call after the first failed, so body still holds the first response.
			Assert.NotNull(body);
		}

		/// <summary>
		/// This runs the coroutine to its end on the spot, ignoring what it yields; the Send used
		/// here completes each request at once.
		/// </summary>
		static void Drive(IEnumerator a_routine)
		{
			while (a_routine.MoveNext())
			{
			}
		}

		// The token cache survives a new instance (a restart) and a wipe empties it on disk.
		[Fact]
		public void ArgoCacheRoundTripsAndWipes() { ArgoTests.Run(typeof(ArgoSdkTests), nameof(CacheRoundTrip)); }

		public static void CacheRoundTrip()
		{
			EngineHost.DataPath = Play.NewDataPath();
			ArgoCache cache = new ArgoCache();
			Assert.False(cache.HasCache);

			cache.Save(ArgoCache.KEYS.userToken, "token1");
			// A new instance reads the saved token back from disk.
			Assert.Equal("token1", new ArgoCache().Get(ArgoCache.KEYS.userToken));
			cache.Wipe();
			Assert.False(cache.HasCache);
			Assert.Null(cache.Get(ArgoCache.KEYS.userToken));
			Assert.Null(new ArgoCache().Get(ArgoCache.KEYS.userToken));
		}
	}
}
