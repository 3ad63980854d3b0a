// Stands in for the Fyber ad plug-in (FyberPlugin): requests answer an available ad of their format; a started ad runs to a finished close (a test may have it closed early).
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { BANNER, INTERSTITIAL, OFFER_WALL, REWARDED_VIDEO }

	public enum AdStatus { OK }

	public enum RequestError { SDK_NOT_STARTED, CONNECTION_ERROR }

	public enum UserConnection { wifi, three_g }

	public class Fyber
	{
		internal static bool s_started;
		readonly string m_appId;
		string m_securityToken;

		Fyber(string appId) { m_appId = appId; }

		public static Fyber With(string appId) { return new Fyber(appId); }

		public Fyber WithSecurityToken(string securityToken)
		{
			m_securityToken = securityToken;
			return this;
		}

		public void Start()
		{
			if (string.IsNullOrEmpty(m_appId))
			{
				FyberCallback.RaiseNativeError("Fyber: an app id is required to start the SDK");
				return;
			}
			s_started = true;
			Debug.Log("Fyber: started for app " + m_appId + (string.IsNullOrEmpty(m_securityToken) ? " without a security token" : ""));
		}
	}

	public static class FyberCallback
	{
		public static event Action<string> NativeError;
		public static event Action<bool> VideoCached;

		internal static void RaiseNativeError(string message)
		{
			Debug.LogError(message);
			if (NativeError != null)
				NativeError(message);
		}

		internal static void RaiseVideoCached(bool hasVideos)
		{
			if (VideoCached != null)
				VideoCached(hasVideos);
		}
	}

	public interface RequestCallback
	{
		void OnAdAvailable(Ad ad);
		void OnRequestError(RequestError error);
	}

	public interface AdCallback
	{
		void OnAdStarted(Ad ad);
		void OnAdFinished(AdResult result);
	}

	public interface BannerAdCallback
	{
		void OnAdLoaded(BannerAd ad);
		void OnAdError(BannerAd ad, string error);
	}

	public abstract class Requester<T> where T : Requester<T>
	{
		string m_placementId;
		RequestCallback m_callback;

		public T WithPlacementId(string placementId)
		{
			m_placementId = placementId;
			return (T)this;
		}

		public T WithCallback(RequestCallback callback)
		{
			m_callback = callback;
			return (T)this;
		}

		public void Request()
		{
			if (m_callback == null)
				return;
			if (!Fyber.s_started)
				m_callback.OnRequestError(RequestError.SDK_NOT_STARTED);
			else if (Application.internetReachability == NetworkReachability.NotReachable)
				m_callback.OnRequestError(RequestError.CONNECTION_ERROR);
			else
				m_callback.OnAdAvailable(CreateAd(m_placementId));
		}

		protected abstract Ad CreateAd(string placementId);
	}

	public class BannerRequester : Requester<BannerRequester>
	{
		public static BannerRequester Create() { return new BannerRequester(); }

		protected override Ad CreateAd(string placementId) { return new BannerAd(placementId); }
	}

	public class InterstitialRequester : Requester<InterstitialRequester>
	{
		public static InterstitialRequester Create() { return new InterstitialRequester(); }

		protected override Ad CreateAd(string placementId) { return new Ad(AdFormat.INTERSTITIAL, placementId, ""); }
	}

	public class OfferWallRequester : Requester<OfferWallRequester>
	{
		bool m_closeOnRedirect;

		public static OfferWallRequester Create() { return new OfferWallRequester(); }

		public OfferWallRequester CloseOnRedirect(bool closeOnRedirect)
		{
			m_closeOnRedirect = closeOnRedirect;
			return this;
		}

		protected override Ad CreateAd(string placementId)
		{
			return new Ad(AdFormat.OFFER_WALL, placementId, m_closeOnRedirect ? ", closes when an offer redirects" : ", stays open when an offer redirects");
		}
	}

	public class RewardedVideoRequester : Requester<RewardedVideoRequester>
	{
		bool m_notifyUser;

		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

		public RewardedVideoRequester NotifyUserOnCompletion(bool notifyUser)
		{
			m_notifyUser = notifyUser;
			return this;
		}

		protected override Ad CreateAd(string placementId)
		{
			FyberCallback.RaiseVideoCached(true);
			return new Ad(AdFormat.REWARDED_VIDEO, placementId, m_notifyUser ? ", the user is told when the video completes" : "");
		}
	}

	public class Ad
	{
		protected readonly string m_placementId;
		readonly string m_details;
		AdCallback m_callback;

		internal Ad(AdFormat format, string placementId, string details)
		{
			AdFormat = format;
			m_placementId = placementId;
			m_details = details;
		}

		public AdFormat AdFormat { get; private set; }

		public Ad WithCallback(AdCallback callback)
		{
			m_callback = callback;
			return this;
		}

		/// Shows the ad; the user watches it to the end and closes it.
		public virtual void Start()
		{
			Debug.Log("Fyber: showing " + AdFormat + " ad for placement " + m_placementId + m_details);
			if (m_callback == null)
				return;
			m_callback.OnAdStarted(this);
			bool early = Interlocked.Exchange(ref FyberStandIn.s_closeNextEarly, false);
			// The ad ends inside Start with no UI shown; the real SDK reports the finish only
			// after the user closes the ad.
			m_callback.OnAdFinished(new AdResult(AdFormat, AdStatus.OK, early ? "CLOSE_ABORTED" : "CLOSE_FINISHED"));
		}
	}

	public class BannerAd : Ad
	{
		BannerAdCallback m_bannerCallback;
		bool m_atBottom, m_destroyed;

		internal BannerAd(string placementId) : base(AdFormat.BANNER, placementId, "") { }

		public BannerAd DisplayAtTop()
		{
			m_atBottom = false;
			return this;
		}

		public BannerAd DisplayAtBottom()
		{
			m_atBottom = true;
			return this;
		}

		public BannerAd WithBannerAdCallback(BannerAdCallback callback)
		{
			m_bannerCallback = callback;
			return this;
		}

		public override void Start()
		{
			if (m_destroyed)
			{
				if (m_bannerCallback != null)
					m_bannerCallback.OnAdError(this, "The banner has been destroyed");
				return;
			}
			Debug.Log("Fyber: showing banner for placement " + m_placementId + " at the " + (m_atBottom ? "bottom" : "top"));
			// OnAdLoaded runs before Start returns and nothing is drawn; the real banner loads
			// from the network first.
			if (m_bannerCallback != null)
				m_bannerCallback.OnAdLoaded(this);
		}

		public void Hide()
		{
			// Only logs; no banner is on screen here.
			if (!m_destroyed)
				Debug.Log("Fyber: banner for placement " + m_placementId + " hidden");
		}

		public void Destroy()
		{
			m_destroyed = true;
			Debug.Log("Fyber: banner for placement " + m_placementId + " destroyed");
		}
	}

	/// Stand-in only: lets a test have the user close the next shown ad before its end.
	public static class FyberStandIn
	{
		internal static bool s_closeNextEarly;

		public static void CloseNextAdEarly() { s_closeNextEarly = true; }
	}

	public class AdResult
	{
		internal AdResult(AdFormat format, AdStatus status, string message)
		{
			AdFormat = format;
			Status = status;
			Message = message;
		}

		public AdFormat AdFormat { get; private set; }
		public AdStatus Status { get; private set; }
		public string Message { get; private set; }
	}

	public class Location
	{
		public double Lat;
		public double Long;
	}

	/// Segmentation values, kept in memory; one never set reads null.
	public static class User
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		static void Put(string key, object value) { s_values[key] = value; }

		static T Read<T>(string key)
		{
			object value;
			return s_values.TryGetValue(key, out value) ? (T)value : default(T);
		}

		public static void SetConnection(UserConnection connection) { Put("connection", connection); }
		public static UserConnection? GetConnection() { return Read<UserConnection?>("connection"); }
		public static void SetAge(int age) { Put("age", age); }
		public static int? GetAge() { return Read<int?>("age"); }
		public static void SetLocation(Location location) { Put("location", location); }
		public static Location GetLocation() { return Read<Location>("location"); }
		public static void SetInterests(string[] interests) { Put("interests", interests); }
		public static string[] GetInterests() { return Read<string[]>("interests"); }
		public static void SetIap(bool iap) { Put("iap", iap); }
		public static bool? GetIap() { return Read<bool?>("iap"); }
		public static void SetIapAmount(float amount) { Put("iap_amount", amount); }
		public static float? GetIapAmount() { return Read<float?>("iap_amount"); }
		public static void SetNumberOfSessions(int sessions) { Put("sessions", sessions); }
		public static int? GetNumberOfSessions() { return Read<int?>("sessions"); }
		public static void SetPsTime(long psTime) { Put("ps_time", psTime); }
		public static long? GetPsTime() { return Read<long?>("ps_time"); }
		public static void SetLastSession(long lastSession) { Put("last_session", lastSession); }
		public static long? GetLastSession() { return Read<long?>("last_session"); }
		public static void SetDevice(string device) { Put("device", device); }
		public static string GetDevice() { return Read<string>("device"); }
		public static void SetAppVersion(string appVersion) { Put("app_version", appVersion); }
		public static string GetAppVersion() { return Read<string>("app_version"); }
		public static void PutCustomValue(string key, string value) { Put("custom:" + key, value); }
		public static string GetCustomValue(string key) { return Read<string>("custom:" + key); }
	}
}
