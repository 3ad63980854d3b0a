using FyberPlugin;
using IxvoVia.Adverts;
using IxvoVia.Adverts.AdvertRequests;

namespace PriraRen.Skeleton.Adverts.Provider
{
    /// <summary>
    /// Turns SDK ad lifecycle callbacks into game advert events on the request that owns this
    /// callback.
    /// </summary>
    public class FyberAdvertCallback : AdCallback
    {
        private AbstractAdvertRequest m_abstractAdvertRequest;

        /// <summary>
        /// Base Constructor.
        /// </summary>
        public FyberAdvertCallback(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            m_abstractAdvertRequest = a_abstractAdvertRequest;
        }

        /// <see cref="AdCallback.OnAdStarted"/>
        public void OnAdStarted(Ad a_ad)
        {
            AdvertTypeEnum advertType = AdvertTypeEnum.NONE;
            // Formats not listed here are reported as NONE.
            switch (a_ad.AdFormat)
            {
                case AdFormat.OFFER_WALL: { advertType = AdvertTypeEnum.OFFER_WALL; break; }
                case AdFormat.INTERSTITIAL: { advertType = AdvertTypeEnum.INTERSTITIAL; break; }
                case AdFormat.REWARDED_VIDEO: { advertType = AdvertTypeEnum.REWARDED_VIDEO; break; }
            }
            
            m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.STARTED, advertType);
        }

        /// <see cref="AdCallback.OnAdFinished"/>
        public void OnAdFinished(AdResult a_result)
        {
            AdvertTypeEnum advertType = AdvertTypeEnum.NONE;
            switch (a_result.AdFormat)
            {
                case AdFormat.OFFER_WALL: { advertType = AdvertTypeEnum.OFFER_WALL; break; }
                case AdFormat.REWARDED_VIDEO:
                {
                    advertType = AdvertTypeEnum.REWARDED_VIDEO;
                    // A rewarded video counts as complete only when the status is OK and the
                    // message is CLOSE_FINISHED. Any other close is reported as a failure.
                    if (a_result.Message == "CLOSE_FINISHED" && a_result.Status == AdStatus.OK)
                    {
                        m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.AD_COMPLETE, AdvertTypeEnum.REWARDED_VIDEO);
                    }
                    else
                    { 
                        m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.REWARDED_VIDEO_FAILURE, AdvertTypeEnum.REWARDED_VIDEO);
                    }
                    break;
                }
                case AdFormat.INTERSTITIAL:
                {
                    advertType = AdvertTypeEnum.INTERSTITIAL;
                    // Every finished interstitial is reported as complete, with no status check.
                    m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.AD_COMPLETE, AdvertTypeEnum.INTERSTITIAL);
                    break;
                }
            }

            // Sent after any completion or failure event, so listeners see that result before
            // FINISHED.
            m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.FINISHED, advertType);
        }
    }
}
