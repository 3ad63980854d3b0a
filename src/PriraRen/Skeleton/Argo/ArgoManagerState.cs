/*
 * Persisted sync bookkeeping for ArgoManager: its dirty and identity flags, first-save marker and
 * last cloud save time.
 */
using System;
using UnityEngine;

namespace PriraRen.Skeleton.Argo
{
    [Serializable]
    public class ArgoManagerState
    {
        public bool m_dataDirty = false;
        public bool m_userIDOutOfSync = false;
        public bool m_initialSaveComplete;
        public Double m_lastSaveTimestamp;
        public DateTime m_lastSaveDateTime;
    }
}
