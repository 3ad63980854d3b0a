using System;
using IxvoVia.Adverts.AdvertRequests;
using IxvoVia.Adverts.Interface;
using UnityEngine;

namespace IxvoVia.Adverts.Abstract
{
    /// <summary>
    /// An advert SDK behind the calls the advert requests make.
    /// </summary>
    public abstract class AbstractAdvertProvider : MonoBehaviour
    {
        protected ISegmentationData m_segmentationData;

        public abstract void Init();

        internal abstract bool AdAvailable(AbstractAdvertRequest a_abstractAdvertRequest, TimeSpan? a_knownShowAdTimeOffset = null);

        internal abstract void LoadAd(AbstractAdvertRequest a_abstractAdvertRequest, bool a_forceLoadAd = false, TimeSpan? a_knownShowAdTimeOffset = null, Action a_successCallback = null, Action<AdvertEventEnum> a_failCallback = null);

        internal abstract void ShowAd(AbstractAdvertRequest a_abstractAdvertRequest);

        internal abstract void HideAd(AbstractAdvertRequest a_abstractAdvertRequest);

        internal abstract bool AdHasBeenRequested(AbstractAdvertRequest a_abstractAdvertRequest);
    }
}
