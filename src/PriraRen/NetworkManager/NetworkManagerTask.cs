using System;

namespace PriraRen.NetworkManager
{
    /// <summary>
    /// An action that NetworkManager runs once its delay has passed and the network is reachable.
    /// </summary>
    public class NetworkManagerTask
    {
        public Action m_requiredAction;
        public string m_taskName;
        public float m_timeDelayBeforeTrigger;
    }
}
