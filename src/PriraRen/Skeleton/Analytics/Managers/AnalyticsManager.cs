using System;
using System.Collections.Generic;
using System.Linq;
using PriraRen.Skeleton.Analytics.Abstract;
using PriraRen.Skeleton.Analytics.Providers;
using UnityEngine;

namespace PriraRen.Skeleton.Analytics.Managers
{
    /// <summary>
    /// Boot step that creates the analytics providers and passes every event and user property on
    /// to each of them.
    /// </summary>
    public class AnalyticsManager : AbstractBootInstance
    {
        public static AnalyticsManager Instance { get; private set; }

        private List<AbstractAnalyticsProvider> m_providers = new List<AbstractAnalyticsProvider>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Must run only once: each call adds another UnityAnalyticsProvider, doubling every event.
        /// IsBootFinished is set only after all providers initialise without throwing.
        /// </summary>
        public override void Init()
        {
            m_providers.Add(new UnityAnalyticsProvider());
            foreach (AbstractAnalyticsProvider provider in m_providers)
            {
                provider.Init();
            }

            IsBootFinished = true;
        }

        public void LogEvent(string a_eventName, Dictionary<string, object> a_parameters)
        {
            // Null parameters are still passed on to every provider.
            SendToProviders("event " + a_eventName + ParametersText(a_parameters), provider => provider.LogEvent(a_eventName, a_parameters));
        }

        public void LogEvent(PredefinedEvent a_eventType, Dictionary<string, object> a_parameters)
        {
            SendToProviders("event " + a_eventType + ParametersText(a_parameters), provider => provider.LogEvent(a_eventType, a_parameters));
        }

        public void SetUserProperty(string a_userPropertyName, string a_userPropertyValue)
        {
            SendToProviders("user property " + a_userPropertyName + " = " + a_userPropertyValue, provider => provider.SetUserProperty(a_userPropertyName, a_userPropertyValue));
        }

        /// <summary>
        /// Logs once, then sends to providers in list order; an exception from one skips the ones
        /// after it.
        /// </summary>
        private void SendToProviders(string a_description, Action<AbstractAnalyticsProvider> a_send)
        {
            Debug.Log("AnalyticsManager: " + a_description);
            m_providers.ForEach(a_send);
        }

        /// <summary>
        /// Null gives an empty suffix; {level: 3, won: true} gives " {level=3, won=True}", in the
        /// dictionary's enumeration order.
        /// </summary>
        private static string ParametersText(Dictionary<string, object> a_parameters)
        {
            if (a_parameters == null)
            {
                return string.Empty;
            }
            return " {" + string.Join(", ", a_parameters.Select(parameter => parameter.Key + "=" + parameter.Value)) + "}";
        }
    }
}
