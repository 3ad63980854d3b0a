using System;
using UnityEngine.Events;

namespace PriraRen.Skeleton.Analytics.Events
{
    /// <summary>
    /// Non-generic subclass, so the event can be a serialized field.
    /// </summary>
    [Serializable]
    public class StringEvent : UnityEvent<string>
    {
    }
}
