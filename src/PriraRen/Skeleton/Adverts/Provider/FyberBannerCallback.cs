using FyberPlugin;
using IxvoVia.Adverts;
using IxvoVia.Adverts.AdvertRequests;

namespace PriraRen.Skeleton.Adverts.Provider
{
    /// <summary>
    /// Passes banner clicks, errors and redirects to the owning request.
    /// </summary>
    public class FyberBannerCallback : BannerAdCallback
    {
        private AbstractAdvertRequest m_abstractAdvertRequest;

        public FyberBannerCallback(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            m_abstractAdvertRequest = a_abstractAdvertRequest;
        }

        public void OnAdClicked(BannerAd a_banner)
        {
            m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.BANNER_CLICKED, AdvertTypeEnum.BANNER);
        }

        public void OnAdError(BannerAd a_banner, string a_errMsg)
        {
            m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.BANNER_ERROR, AdvertTypeEnum.BANNER);
        }

        public void OnAdLeftApplication(BannerAd a_banner)
        {
            m_abstractAdvertRequest.OnAdvertRequestEvent(AdvertEventEnum.BANNER_HAS_REDIRECTED_USER, AdvertTypeEnum.BANNER);
        }

        /// <summary>
        /// The modal view and load callbacks are required by the interface but raise no game
        /// events.
        /// </summary>
        public void OnAdDidDismissModalView(BannerAd ad)
        {
        }

        public void OnAdLoaded(BannerAd ad)
        {
        }

        public void OnAdWillPresentModalView(BannerAd ad)
        {
        }
    }
}
