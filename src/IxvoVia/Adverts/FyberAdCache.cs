using System;
using System.Collections.Generic;
using IxvoVia.Adverts.Provider;

namespace IxvoVia.Adverts
{
    /// <summary>
    /// Adverts are returned asynchronously, and can't be started showing by each other. That being said, it is possible to cache them for short periods of time.
    /// This class handles that caching.
    /// </summary>
    public class FyberAdCache
    {
        /// <summary>
        /// Container for cached adverts.
        /// Should clear the cache every 5 minutes (the reservation duration given by Fyber).
        /// </summary>
        public class CachedAdData
        {
            /// <summary>
            /// Held only together with the time it was cached, so lookups can drop it once the
            /// reservation window has passed.
            /// </summary>
            private FyberPlugin.Ad m_ad;
            private DateTime m_timeCached;

            /// <summary>
            /// Base Constructor.
            /// </summary>
            public CachedAdData(FyberPlugin.Ad a_adToCache)
            {
                m_ad = a_adToCache;
                // Local wall-clock time; expiry in TryGetCachedAd compares against DateTime.Now,
                // so both ends use the same clock.
                m_timeCached = DateTime.Now;
            }

            /// <summary>
            /// The cached ad;
            /// </summary>
            public FyberPlugin.Ad Ad { get { return m_ad; } }

            /// <summary>
            /// The time the ad was cached.
            /// </summary>
            public DateTime TimeCached { get { return m_timeCached; } }
        }

        /// <summary>
        /// One dictionary per advert type, keyed by tag, so each type and tag pair holds at most
        /// one cached ad.
        /// </summary>
        private Dictionary<AdvertTagEnum, CachedAdData> m_cachedBannerAds;
        private Dictionary<AdvertTagEnum, CachedAdData> m_cachedInterstitialAds;
        private Dictionary<AdvertTagEnum, CachedAdData> m_cachedOfferWallAds;
        private Dictionary<AdvertTagEnum, CachedAdData> m_cachedRewardedVideoAds;

        /// <summary>
        /// Pending requests are kept per type and tag, so a second request for the same pair can
        /// reuse the one in flight instead of starting another.
        /// </summary>
        private Dictionary<AdvertTagEnum, FyberRequestCallback> m_cachedBannerAdRequests;
        private Dictionary<AdvertTagEnum, FyberRequestCallback> m_cachedInterstitialAdRequests;
        private Dictionary<AdvertTagEnum, FyberRequestCallback> m_cachedOfferWallAdRequests;
        private Dictionary<AdvertTagEnum, FyberRequestCallback> m_cachedRewardedVideoAdRequests;

        /// <summary>
        /// Five minutes. An ad cached longer than this is treated as expired and removed on the
        /// next lookup.
        /// </summary>
        private TimeSpan m_fyberReservationWindowDuration = new TimeSpan(0, 5, 0);

        /// <summary>
        /// Base Constructor.
        /// </summary>
        public FyberAdCache()
        {
            m_cachedBannerAds = new Dictionary<AdvertTagEnum, CachedAdData>();
            m_cachedInterstitialAds = new Dictionary<AdvertTagEnum, CachedAdData>();
            m_cachedOfferWallAds = new Dictionary<AdvertTagEnum, CachedAdData>();
            m_cachedRewardedVideoAds = new Dictionary<AdvertTagEnum, CachedAdData>();

            m_cachedBannerAdRequests = new Dictionary<AdvertTagEnum, FyberRequestCallback>();
            m_cachedInterstitialAdRequests = new Dictionary<AdvertTagEnum, FyberRequestCallback>();
            m_cachedOfferWallAdRequests = new Dictionary<AdvertTagEnum, FyberRequestCallback>();
            m_cachedRewardedVideoAdRequests = new Dictionary<AdvertTagEnum, FyberRequestCallback>();
        }

        /// <summary>
        /// Returns whether or not this ad has a pending ad request active.
        /// </summary>
        public bool HasAdRequest(AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            // A tag cleared by ClearCachedAdRequest stays in the dictionary with a null value, so
            // it reports false just like a tag that was never added.
            return GetAdRequest(a_type, a_tag) != null;
        }

        /// <summary>
        /// Will attempt to get the pending ad request with the given type and tag.
        /// </summary>
        public FyberRequestCallback GetAdRequest(AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            switch (a_type)
            {
                case AdvertTypeEnum.BANNER: return m_cachedBannerAdRequests.ContainsKey(a_tag) ? m_cachedBannerAdRequests[a_tag] : null;
                case AdvertTypeEnum.INTERSTITIAL: return m_cachedInterstitialAdRequests.ContainsKey(a_tag) ? m_cachedInterstitialAdRequests[a_tag] : null;
                case AdvertTypeEnum.OFFER_WALL: return m_cachedOfferWallAdRequests.ContainsKey(a_tag) ? m_cachedOfferWallAdRequests[a_tag] : null;
                case AdvertTypeEnum.REWARDED_VIDEO: return m_cachedRewardedVideoAdRequests.ContainsKey(a_tag) ? m_cachedRewardedVideoAdRequests[a_tag] : null;
            }

            // Reached for any type without its own dictionary, such as NONE; nothing is ever
            // pending for those.
            return null;
        }

        /// <summary>
        /// Will cache a pending ad request.
        /// </summary>
        public void CacheAdRequest(FyberRequestCallback a_adRequest, AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            switch (a_type)
            {
                // Overwrites any request already stored for this tag, so only the latest callback
                // object is kept.
                case AdvertTypeEnum.BANNER: m_cachedBannerAdRequests[a_tag] = a_adRequest; break;
                case AdvertTypeEnum.INTERSTITIAL: m_cachedInterstitialAdRequests[a_tag] = a_adRequest; break;
                case AdvertTypeEnum.OFFER_WALL: m_cachedOfferWallAdRequests[a_tag] = a_adRequest; break;
                case AdvertTypeEnum.REWARDED_VIDEO: m_cachedRewardedVideoAdRequests[a_tag] = a_adRequest; break;
            }
        }

        /// <summary>
        /// Set the cached pending ad request to null.
        /// </summary>
        public void ClearCachedAdRequest(AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            switch (a_type)
            {
                // Stores null rather than removing the key; GetAdRequest treats both the same way.
                case AdvertTypeEnum.BANNER: m_cachedBannerAdRequests[a_tag] = null; return;
                case AdvertTypeEnum.INTERSTITIAL: m_cachedInterstitialAdRequests[a_tag] = null; return;
                case AdvertTypeEnum.OFFER_WALL: m_cachedOfferWallAdRequests[a_tag] = null; return;
                case AdvertTypeEnum.REWARDED_VIDEO: m_cachedRewardedVideoAdRequests[a_tag] = null; return;
            }
        }

        /// <summary>
        /// Returns true if we have a valid cached ad with the the suggested type and tag mashup.
        /// </summary>
        public bool HasAd(AdvertTypeEnum a_type, AdvertTagEnum a_tag,
                          TimeSpan? a_knownShowAdTimeOffset = null)
        {
            // Passes false so that checking for an ad never takes it out of the cache.
            return GetAd(a_type, a_tag, false, a_knownShowAdTimeOffset) != null;
        }

        /// <summary>
        /// Gets the cached ad with the given parameters.
        /// </summary>
        public FyberPlugin.Ad GetAd(AdvertTypeEnum a_type, AdvertTagEnum a_tag,
            bool a_removeFromCacheIfFound = true, TimeSpan? a_knownShowAdTimeOffset = null)
        {
            // Stays null for types without a cache, and when the ad is missing or expired.
            FyberPlugin.Ad result = null;
            switch (a_type)
            {
                case AdvertTypeEnum.BANNER: result = TryGetCachedAd(ref m_cachedBannerAds, a_tag, a_removeFromCacheIfFound, a_knownShowAdTimeOffset); break;
                case AdvertTypeEnum.INTERSTITIAL: result = TryGetCachedAd(ref m_cachedInterstitialAds, a_tag, a_removeFromCacheIfFound, a_knownShowAdTimeOffset); break;
                case AdvertTypeEnum.OFFER_WALL: result = TryGetCachedAd(ref m_cachedOfferWallAds, a_tag, a_removeFromCacheIfFound, a_knownShowAdTimeOffset); break;
                case AdvertTypeEnum.REWARDED_VIDEO: result = TryGetCachedAd(ref m_cachedRewardedVideoAds, a_tag, a_removeFromCacheIfFound, a_knownShowAdTimeOffset); break;
            }
            return result;
        }

        /// <summary>
        /// Cache a ad with the given type & tag mashup.
        /// </summary>
        public void CacheAd(FyberPlugin.Ad a_ad, AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            switch (a_type)
            {
                case AdvertTypeEnum.BANNER:
                    // A banner that gets replaced is destroyed first, because once the entry is
                    // overwritten nothing else holds a reference to it.
                    if (m_cachedBannerAds.ContainsKey(a_tag) && m_cachedBannerAds[a_tag] != null)
                    {
                        (m_cachedBannerAds[a_tag].Ad as FyberPlugin.BannerAd).Destroy();
                    }
                    // Every cache call restarts the expiry clock, because CachedAdData stamps the
                    // time when it is built.
                    m_cachedBannerAds[a_tag] = new CachedAdData(a_ad); break;
                // Other types are overwritten without any cleanup call.
                case AdvertTypeEnum.INTERSTITIAL: m_cachedInterstitialAds[a_tag] = new CachedAdData(a_ad); break;
                case AdvertTypeEnum.OFFER_WALL: m_cachedOfferWallAds[a_tag] = new CachedAdData(a_ad); break;
                case AdvertTypeEnum.REWARDED_VIDEO: m_cachedRewardedVideoAds[a_tag] = new CachedAdData(a_ad); break;
            }
        }

        private FyberPlugin.Ad TryGetCachedAd(ref Dictionary<AdvertTagEnum, CachedAdData> a_adDictionary,
            AdvertTagEnum a_tag, bool a_removeFromCacheIfFound, TimeSpan? a_knownShowAdTimeOffset)
        {
            FyberPlugin.Ad result = null;

            // An expired entry is removed even when the caller only asked whether an ad exists,
            // because HasAd also comes through here.
            if (a_adDictionary.ContainsKey(a_tag))
            {
                DateTime currentTime = DateTime.Now;
                if (a_knownShowAdTimeOffset != null)
                {
                    // Moves "now" ahead to the expected show time. For example, an ad cached 4
                    // minutes ago with a 2-minute offset counts as 6 minutes old and is dropped.
                    currentTime = currentTime.Add(a_knownShowAdTimeOffset.Value);
                }

                TimeSpan timeSinceCached = currentTime - a_adDictionary[a_tag].TimeCached;
                // Strictly greater than, so an ad exactly five minutes old still counts as valid.
                if (timeSinceCached > m_fyberReservationWindowDuration)
                {
                    // A dropped banner is destroyed, as nothing else holds it.
                    (a_adDictionary[a_tag].Ad as FyberPlugin.BannerAd)?.Destroy();
                    a_adDictionary.Remove(a_tag);
                }
                else
                {
                    result = a_adDictionary[a_tag].Ad;
                    if (a_removeFromCacheIfFound)
                    {
                        // Taken out on success, so each cached ad is handed out only once to
                        // callers using the default.
                        a_adDictionary.Remove(a_tag);
                    }
                }
            }

            return result;
        }
    }
}
