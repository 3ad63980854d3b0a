/*
 * Fetches, caches, shows and hides Fyber adverts on behalf of the shared advert request system.
 * Init starts the Fyber SDK with the Android app ID and security token from the global app config,
 * then creates the ad cache and records the start time, so it must run before any other method
 * touches the cache. LoadAd checks that the SDK has had time to start, answers from the cache when
 * it can, and otherwise stores a request callback in the cache and sends a type-specific SDK
 * request. ShowAd and HideAd act on whatever ad the cache then holds. Only one banner is tracked
 * at a time, in m_activeBanner.
 */
using System;
using Normeno.SDK.Argo.Models;
using FyberPlugin;
using PriraRen.Skeleton.Adverts.Data;
using PriraRen.Skeleton.Argo;
using IxvoVia.Adverts.Abstract;
using IxvoVia.Adverts.AdvertRequests;
using IxvoVia.Adverts.Data;
using UnityEngine;

namespace IxvoVia.Adverts.Provider
{
    public class FyberAdvertProvider : AbstractAdvertProvider
    {
        private FyberAdCache m_adCache;
        private BannerAd m_activeBanner;

        /// <summary>
        /// LoadAd rejects every request made within 10 seconds of Init.
        /// </summary>
        private readonly TimeSpan m_fyberInitialisationTime = new TimeSpan(0, 0, 10);
        /// <summary>
        /// Set in Init. For example, a LoadAd call made 7 seconds after Init gives a difference of
        /// 7 s, which is below 10 s, so it fails with REQUEST_FAILURE.
        /// </summary>
        private DateTime m_pluginInitTime;

        public override void Init()
        {
            var fyberConfig = PriraRen.Skeleton.AppConfigManager.GlobalAppSettingsInstance.fyber;
            Fyber.With(fyberConfig.m_androidFyberAppID).WithSecurityToken(fyberConfig.m_androidFyberSecurityToken).Start();

            m_adCache = new FyberAdCache();
            m_segmentationData = new FyberSegmentationData();
            m_pluginInitTime = DateTime.Now;
        }

        private void OnEnable()
        {
            // These subscriptions are paired with the removals in OnDisable, so the handlers are
            // not left attached while the component is disabled.
            FyberCallback.NativeError += FyberNativeExceptionEventHandler;
            FyberCallback.VideoCached += VideoCachedHandler;
        }

        private void OnDisable()
        {
            FyberCallback.NativeError -= FyberNativeExceptionEventHandler;
            FyberCallback.VideoCached -= VideoCachedHandler;
        }

        internal override bool AdAvailable(AbstractAdvertRequest a_abstractAdvertRequest, TimeSpan? a_knownShowAdTimeOffset = null)
        {
            // The cache decides availability from the request's type and tag, and takes the
            // optional time offset into account.
            return m_adCache.HasAd(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag, a_knownShowAdTimeOffset);
        }

        internal override void LoadAd(AbstractAdvertRequest a_abstractAdvertRequest, bool a_forceLoadAd = false, TimeSpan? a_knownShowAdTimeOffset = null, Action a_successCallback = null, Action<AdvertEventEnum> a_failCallback = null)
        {
            // The fail callback fires at once instead of queuing the request, so callers must
            // retry after the start-up window.
            if (DateTime.Now - m_pluginInitTime < m_fyberInitialisationTime)
            {
                if (a_failCallback != null)
                {
                    a_failCallback(AdvertEventEnum.REQUEST_FAILURE);
                }
                return;
            }

            // A forced load skips this check and always sends a fresh SDK request, even when an ad
            // is already cached.
            if (!a_forceLoadAd && m_adCache.HasAd(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag, a_knownShowAdTimeOffset))
            {
                if (a_successCallback != null)
                {
                    a_successCallback();
                }
                return;
            }

            //Nothing is blocking the ad listed from being requested, so request it
            if (!a_abstractAdvertRequest.ShouldRequestAd)
            {
                // Neither callback is invoked when the request says it should not be sent.
                return;
            }
            // The callback is stored in the cache before the SDK request goes out, so
            // AdHasBeenRequested reports true while the request is pending.
            FyberRequestCallback callback = new FyberRequestCallback(this, a_abstractAdvertRequest, a_successCallback, a_failCallback);
            m_adCache.CacheAdRequest(callback, a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType, a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag);

            // The placement ID is the tag enum's member name, because ToString on an enum returns
            // that name.
            String placementId = a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag.ToString();
            switch(a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType)
            {
                case AdvertTypeEnum.BANNER:
                    // Any earlier banner is destroyed before a new one is requested, so only the
                    // newest banner object is kept.
                    if (m_activeBanner != null)
                    {
                        m_activeBanner.Destroy();
                        m_activeBanner = null;
                    }
                    BannerRequester.Create().WithPlacementId(placementId).WithCallback(callback).Request();
                    break;
                case AdvertTypeEnum.INTERSTITIAL:
                    InterstitialRequester.Create().WithPlacementId(placementId).WithCallback(callback).Request();
                    break;
                case AdvertTypeEnum.OFFER_WALL:
                    // Whether the offer wall closes on redirect comes from AdvertManager at
                    // request time.
                    OfferWallRequester.Create().WithPlacementId(placementId).WithCallback(callback).CloseOnRedirect(AdvertManager.Instance.IsOfferWallAutoClosed).Request();
                    break;
                case AdvertTypeEnum.REWARDED_VIDEO:
                    // Any advert type not listed here sends no SDK request, although its callback
                    // has already been cached above.
                    RewardedVideoRequester.Create().NotifyUserOnCompletion(AdvertManager.Instance.IsUserNotifiedOnVideoComplete).WithPlacementId(placementId).WithCallback(callback).Request();
                    break;
            }
        }

        internal override void ShowAd(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            // Looks the ad up by the same type and tag that CacheAd stores under. When nothing is
            // cached, showing silently does nothing.
            Ad loadedAd = m_adCache.GetAd(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag);
            if (loadedAd == null)
            {
                return;
            }

            switch (a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType)
            {
                case AdvertTypeEnum.BANNER:
                    PriraRen.Skeleton.Adverts.Provider.FyberBannerCallback bannerCallback = new PriraRen.Skeleton.Adverts.Provider.FyberBannerCallback(a_abstractAdvertRequest);
                    BannerAd loadedBanner = loadedAd as BannerAd;
                    // The banner position is read from AdvertManager on every show, not when the
                    // banner is loaded.
                    if(AdvertManager.Instance.IsBannerPlacedAtBottom)
                    {
                        loadedBanner.DisplayAtBottom().WithBannerAdCallback(bannerCallback).Start();
                    }
                    else
                    {
                        loadedBanner.DisplayAtTop().WithBannerAdCallback(bannerCallback).Start();
                    }
                    // Kept so that HideAd can hide this banner and the next banner LoadAd can
                    // destroy it.
                    m_activeBanner = loadedBanner;
                    break;
                default:
                    // Every non-banner type is started the same way, with a generic advert
                    // callback bound to the request.
                    PriraRen.Skeleton.Adverts.Provider.FyberAdvertCallback fyberAdCallback = new PriraRen.Skeleton.Adverts.Provider.FyberAdvertCallback(a_abstractAdvertRequest);
                    loadedAd.WithCallback(fyberAdCallback).Start();
                    break;
            }
        }

        internal override void HideAd(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            // Only banners can be hidden. Requests for any other type are ignored.
            if(a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType != AdvertTypeEnum.BANNER)
            {
                return;
            }

            if(m_activeBanner != null)
            {
                // Hide leaves the banner object alive. It is only destroyed when a new banner is
                // loaded.
                m_activeBanner.Hide();
            }
        }

        internal override bool AdHasBeenRequested(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            // True while a request callback is stored for this type and tag.
            return m_adCache.HasAdRequest(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag);
        }

        public void ClearCachedAdRequest(AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            m_adCache.ClearCachedAdRequest(a_type, a_tag);
        }

        /// <summary>
        /// Stores a loaded ad under the request's AdvertType and AdvertTag, the keys that
        /// AdAvailable and ShowAd read.
        /// </summary>
        internal void CacheAd(Ad a_ad, AbstractAdvertRequest a_abstractAdvertRequest)
        {
            m_adCache.CacheAd(a_ad, a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag);
        }

        #region Event Handlers

        private void FyberNativeExceptionEventHandler(string a_message)
        {
        }

        private void VideoCachedHandler(bool hasVideos)
        {
        }

        #endregion
    }
}
