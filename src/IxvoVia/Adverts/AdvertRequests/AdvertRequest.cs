using IxvoVia.Adverts.Data;
using UnityEngine;

namespace IxvoVia.Adverts.AdvertRequests
{
    /// <summary>
    /// A request that logs its advert's events.
    /// </summary>
    public class AdvertRequest : AbstractAdvertRequest
    {
        public AdvertRequest(AdvertZoneConfig a_advertZoneConfig) : base(a_advertZoneConfig)
        {
        }

        /// <summary>
        /// Only logs; the advert type passed in is printed beside the request's own AdvertType and
        /// AdvertTag.
        /// </summary>
        public override void OnAdvertRequestEvent(AdvertEventEnum a_event, AdvertTypeEnum a_advertType)
        {
            Debug.Log("Advert " + AdvertType + "/" + AdvertTag + ": " + a_event + " (" + a_advertType + ")");
        }
    }
}
