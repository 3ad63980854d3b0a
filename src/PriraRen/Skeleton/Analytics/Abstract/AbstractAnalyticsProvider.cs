using System.Collections.Generic;

namespace PriraRen.Skeleton.Analytics.Abstract
{
    /// <summary>
    /// One analytics service that AnalyticsManager passes events and user properties to.
    /// </summary>
    public abstract class AbstractAnalyticsProvider
    {
        /// <summary>
        /// AnalyticsManager.Init calls this once per provider before it marks the boot as finished.
        /// </summary>
        public abstract void Init();
        public abstract void LogEvent(string a_eventName);
        public abstract void LogEvent(string a_eventName, Dictionary<string, object> a_parameters);
        public abstract void LogEvent(PredefinedEvent a_eventType, Dictionary<string, object> a_parameters);
        public abstract void SetUserProperty(string a_userPropertyName, string a_userPropertyValue);
        /// <summary>
        /// a_logChange defaults to false for callers that omit it.
        /// </summary>
        public abstract void UpdateScreen(string a_screenName, string a_screenArea, bool a_logChange = false);
    }
}
