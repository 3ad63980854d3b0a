using System;
using IxvoVia.Adverts.Data;

namespace IxvoVia.Adverts.AdvertRequests
{
    /// <summary>
    /// Loads, shows and hides the advert of one zone through AdvertManager's provider, and receives
    /// that advert's events.
    /// </summary>
    public abstract class AbstractAdvertRequest
    {
        private AdvertZoneConfig m_currentAdvertZoneConfig;

        protected AbstractAdvertRequest(AdvertZoneConfig a_advertZoneConfig)
        {
            m_currentAdvertZoneConfig = a_advertZoneConfig;
        }

        public AdvertZoneConfig CurrentAdvertZoneConfig { get { return m_currentAdvertZoneConfig; } }
        public AdvertTypeEnum AdvertType { get { return m_currentAdvertZoneConfig.m_advertType; } }
        public AdvertTagEnum AdvertTag { get { return m_currentAdvertZoneConfig.m_advertTag; } }

        public bool ShouldRequestAd { get { return !AdvertManager.Instance.Provider.AdHasBeenRequested(this); } }

        public bool IsAdAvailable(TimeSpan? a_knownShowAdTimeOffset = null)
        {
            return AdvertManager.Instance.Provider.AdAvailable(this, a_knownShowAdTimeOffset);
        }

        public void LoadAd(Action a_successCallback = null, Action<AdvertEventEnum> a_failCallback = null)
        {
            AdvertManager.Instance.Provider.LoadAd(this, false, null, a_successCallback, a_failCallback);
        }

        public void ShowAd()
        {
            AdvertManager.Instance.Provider.ShowAd(this);
        }

        public void HideAd()
        {
            AdvertManager.Instance.Provider.HideAd(this);
        }

        public abstract void OnAdvertRequestEvent(AdvertEventEnum a_event, AdvertTypeEnum a_advertType);
    }
}
