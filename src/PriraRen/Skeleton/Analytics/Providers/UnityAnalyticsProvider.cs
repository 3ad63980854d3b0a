using System.Collections.Generic;
using PriraRen.Skeleton.Analytics.Abstract;
using UnityEngine;
using UnityEngine.Analytics;

namespace PriraRen.Skeleton.Analytics.Providers
{
    /// <summary>
    /// Implementation of <see cref="AbstractAnalyticsProvider"/> for Unity Analytics.
    /// </summary>
    public class UnityAnalyticsProvider : AbstractAnalyticsProvider
    {
        /// <summary>
        /// Takes no arguments so the provider can be created like any other one behind the common
        /// analytics interface.
        /// </summary>
        public UnityAnalyticsProvider() { }

        /// <summary>
        /// Left empty because no setup is done before events are sent; calls into Unity Analytics
        /// are made directly from each method.
        /// </summary>
        public override void Init()
        {
            
        }

        /// <summary>
        /// Logs a custom event.
        /// </summary>
        /// <param name="a_eventName">Event name. 40 char limit.</param>
        public override void LogEvent(string a_eventName)
        {
            // The result returned by CustomEvent is discarded, so a rejected or failed send is not
            // reported to the caller.
            UnityEngine.Analytics.Analytics.CustomEvent(a_eventName);
        }

        /// <summary>
        /// Logs a custom event with a dictionary of parameters. 
        /// </summary>
        /// <param name="a_eventName">Event name. 40 char limit.</param>
        /// <param name="a_parameters">
        /// Key limits: 40 character limit, case-sensitive, cannot start with a number or special character, can
        /// contain only alphanumeric characters and underscores (there is no limit to how many unique parameter key
        /// names are used).
        /// Value limits: Only ASCII (which includes the standard QWERTY keyboard characters, and the other characters
        /// on a standard US keyboard). No commas or semicolons. Up to 40 characters for a string.
        /// </param>
        public override void LogEvent(string a_eventName, Dictionary<string, object> a_parameters)
        {
            // Parameters are passed through unchecked; keeping to the key and value limits above
            // is the caller's job, since nothing here trims or filters them.
            UnityEngine.Analytics.Analytics.CustomEvent(a_eventName, a_parameters);
        }

        /// <summary>
        /// Logs a custom event with a dictionary of parameters. 
        /// </summary>
        /// <param name="a_eventType">Predefined event. Event name will be a_eventType.ToString().</param>
        /// <param name="a_parameters">
        /// Key limits: 40 character limit, case-sensitive, cannot start with a number or special character, can
        /// contain only alphanumeric characters and underscores (there is no limit to how many unique parameter key
        /// names are used).
        /// Value limits: Only ASCII (which includes the standard QWERTY keyboard characters, and the other characters
        /// on a standard US keyboard). No commas or semicolons. Up to 40 characters for a string.
        /// </param>
        public override void LogEvent(PredefinedEvent a_eventType, Dictionary<string, object> a_parameters)
        {
            // The event name is the enum member's name, so renaming a PredefinedEvent member
            // changes the event name sent to the service and splits its history from earlier data.
            UnityEngine.Analytics.Analytics.CustomEvent(a_eventType.ToString(), a_parameters);
        }

        /// <summary>
        /// Not implemented for this provider.
        /// </summary>
        public override void SetUserProperty(string a_userPropertyName, string a_userPropertyValue) { }
        
        /// <summary>
        /// Not implemented for this provider.
        /// </summary>
        public override void UpdateScreen(string a_screenName, string a_screenArea, bool a_logChange = false) { }
    }
}
