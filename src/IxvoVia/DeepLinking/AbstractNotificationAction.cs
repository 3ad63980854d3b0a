using UnityEngine;

namespace IxvoVia.DeepLinking
{
    /// <summary>
    /// Base class for all notification actions scripts
    /// </summary>
    public abstract class AbstractNotificationAction : MonoBehaviour
    {
        /// <summary>
        /// Base notification action initialization
        /// </summary>
        /// <param name="a_notificationActionManager">Notification action manager</param>
        public abstract void Init(NotificationActionManager a_notificationActionManager);

        /// <summary>
        /// Returns the notification action's name (ie. Key + Value)
        /// </summary>
        /// <returns>Name of notification action (ie. Key + Value)</returns>
        public abstract string ActionName();        

        /// <summary>
        /// Handles the notification action event types
        /// </summary>
        /// <param name="a_value">Value of the notification/dynamic link as parsed</param>
        /// <param name="a_data">Params for notification action classes</param>
        /// <returns>Whether or not notification action has been either EXECUTED or DEFERRED</returns>
        public abstract NotificationActionState HandleEventAction(string a_value, params object[] a_data);        
    }
}
