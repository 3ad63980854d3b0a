using System;
using FyberPlugin;
using IxvoVia.Adverts.AdvertRequests;

namespace IxvoVia.Adverts.Provider
{
    /// <summary>
    /// Handles the result of a single ad request: it clears the pending entry for the request's
    /// type and tag, and passes the outcome to the combined listeners.
    /// </summary>
    public class FyberRequestCallback : RequestCallback
    {
        private FyberAdvertProvider m_provider;
        private AbstractAdvertRequest m_abstractAdvertRequest;

        private Action m_successCallback;
        private Action<AdvertEventEnum> m_failCallback;

        /// <summary>
        /// Base Constructor.
        /// </summary>
        public FyberRequestCallback(FyberAdvertProvider a_provider, AbstractAdvertRequest a_abstractAdvertRequest,
            Action a_successCallback, Action<AdvertEventEnum> a_failCallback)
        {
            m_provider = a_provider;
            m_abstractAdvertRequest = a_abstractAdvertRequest;

            m_successCallback = a_successCallback;
            m_failCallback = a_failCallback;
        }

        /// <see cref="RequestCallback.OnAdAvailable"/>
        public void OnAdAvailable(Ad a_ad)
        {
            // Clears the pending entry before caching, so a success listener that asks again finds
            // the cached ad rather than the finished request.
            m_provider.ClearCachedAdRequest(m_abstractAdvertRequest.AdvertType, m_abstractAdvertRequest.AdvertTag);
            m_provider.CacheAd(a_ad, m_abstractAdvertRequest);
            if (m_successCallback != null)
            {
                m_successCallback();
            }
        }

        /// <summary>
        /// Allows additional callback listerners to be added to the underlying callbacks.
        /// </summary>
        public void AddCallbackListeners(Action a_successCallback, Action<AdvertEventEnum> a_failCallback)
        {
            // Lets later callers for the same type and tag wait on this request, as multicast
            // delegates, instead of starting a new one.
            m_successCallback += a_successCallback;
            m_failCallback += a_failCallback;
        }

        /// <see cref="RequestCallback.OnAdNotAvailable"/>
        public void OnAdNotAvailable(AdFormat a_adFormat)
        {
            // Clearing the pending entry lets a later call start a fresh request.
            m_provider.ClearCachedAdRequest(m_abstractAdvertRequest.AdvertType, m_abstractAdvertRequest.AdvertTag);
            if (m_failCallback != null)
            {
                m_failCallback(AdvertEventEnum.NOT_AVAILABLE);
            }
        }

        /// <see cref="RequestCallback.OnRequestError"/>
        public void OnRequestError(RequestError a_error)
        {
            // As in OnAdNotAvailable, clearing the pending entry lets a later call start a fresh request.
            m_provider.ClearCachedAdRequest(m_abstractAdvertRequest.AdvertType, m_abstractAdvertRequest.AdvertTag);
            if (m_failCallback != null)
            {
                m_failCallback(AdvertEventEnum.REQUEST_FAILURE);
            }
        }
    }
}
