using DalmeTor.StartUp;
using PriraRen.Skeleton;
using System.Collections.Generic;
using UnityEngine;

namespace IxvoVia.DeepLinking
{
    /// <summary>
    /// Manages the execution of notification actions based on notification data
    /// </summary>
    public class NotificationActionManager : AbstractBootInstance
    {
        /// <summary>
        /// GC Startup manager
        /// </summary>
        public GCStartUpManager StartupManager
        {
            get
            {
                // Assigned in the inspector or found in the scene on first use. Returns null, with
                // an error logged, if none exists.
                if (m_startupManager == null)
                {
                    m_startupManager = GameObject.FindObjectOfType<GCStartUpManager>();
                    if (m_startupManager == null)
                    {
                        Debug.LogError("NotificationActionManager: No StartupManager found!");
                    }
                }
                return m_startupManager;
            }
        }

        [SerializeField]
        GCStartUpManager m_startupManager;
        [SerializeField]
        AbstractNotificationAction m_invalidCodeAction;
        [SerializeField]
        List<AbstractNotificationAction> m_actions;
        List<NotificationData> m_cachedNotificationData = new List<NotificationData>();
        List<KeyValuePair<AbstractNotificationAction, NotificationData>> m_blockedActions = new List<KeyValuePair<AbstractNotificationAction, NotificationData>>();

        public override void Init()
        {
            // Data that arrives before startup ends is cached and replayed by this handler.
            StartupManager.m_OnStartupFinished += ProcessCachedNotifications;
            foreach (AbstractNotificationAction action in m_actions)
            {
                action.Init(this);
            }

            IsBootFinished = true;
        }

        /// <summary>
        /// Stores incoming notification data for handling
        /// </summary>
        /// <param name="a_notificationData">Push notification data</param>
        /// <param name="a_type">Type of dynamic link</param>
        public void ReceiveNotificationData(IDictionary<string, string> a_notificationData, NotificationType a_type)
        {
            if (a_notificationData == null)
            {
                return;
            }

            //Store all of the push notification data as we get it, ready for processing
            foreach (KeyValuePair<string, string> kvp in a_notificationData)
            {
                // Each key-value pair becomes its own entry and is dispatched on its own.
                NotificationData notificationData = new NotificationData(kvp.Key, kvp.Value, a_type);

                /* If we receive notifications before initial startup has been completed, we should cache these to 
                 * be prevent any NotificationActions from firing too early.  They will be processed once startup is complete.
                 */
                if (StartupManager.StartupFinished)
                {
                    ProcessNotificationData(notificationData);
                }
                else
                {
                    m_cachedNotificationData.Add(notificationData);
                }
            }
        }

        /// <summary>
        /// Processes all push notification data once initial app startup has been completed
        /// </summary>
        void ProcessCachedNotifications()
        {
            // Reversing first and then walking from the end processes entries in arrival order.
            // Removing from the end keeps the remaining indices valid. Example: cached [A, B, C]
            // becomes [C, B, A], and i = 2 handles A first.
            m_cachedNotificationData.Reverse();

            for (int i = m_cachedNotificationData.Count - 1; i >= 0; i--)
            {
                ProcessNotificationData(m_cachedNotificationData[i]);
                m_cachedNotificationData.RemoveAt(i);
            }
        }

        /// <summary>
        /// Processes the push notification data and starts the appropriate notification class
        /// </summary>
        /// <param name="a_notificationData">Notification data to process</param>
        void ProcessNotificationData(NotificationData a_notificationData)
        {
            // Entries with a null or empty key are dropped and never reach the invalid-code
            // action.
            if (string.IsNullOrEmpty(a_notificationData.Key))
            {
                return;
            }

            AbstractNotificationAction notificationAction = null;

            if (m_actions.Count > 0)
            {
                // "rdir" keys match the action whose name is the key plus the value, so value "x"
                // looks for "rdirx". Every other key matches on the key alone.
                if (a_notificationData.Key == "rdir")
                {
                    notificationAction = m_actions.Find(item => item.ActionName().Equals(a_notificationData.Key + a_notificationData.Value));
                }
                else
                {
                    notificationAction = m_actions.Find(item => item.ActionName().Equals(a_notificationData.Key));
                }
            }

            // Unknown keys, and an empty action list, fall back to m_invalidCodeAction, so it must
            // be assigned.
            if (notificationAction == null)
            {
                notificationAction = m_invalidCodeAction;
            }

            NotificationActionState actionState = notificationAction.HandleEventAction(a_notificationData.Value);
            if (actionState == NotificationActionState.DEFERRED)
            {
                // The deferred action keeps its data here until it calls ProcessBlockedAction.
                m_blockedActions.Add(new KeyValuePair<AbstractNotificationAction, NotificationData>(notificationAction, a_notificationData));
            }
        }        

        /// <summary>
        /// Allows a deferred notification action to finish processing
        /// </summary>
        /// <param name="a_action">Notification action owning the blockage</param>
        public void ProcessBlockedAction(AbstractNotificationAction a_action)
        {
            // Only the first blocked entry for this action is retried per call. It stays in the
            // list until the action returns EXECUTED. The retry passes only the value.
            int pendingActionIndex = m_blockedActions.FindIndex((entry) => entry.Key == a_action);

            if (pendingActionIndex > -1)
            {
                KeyValuePair<AbstractNotificationAction, NotificationData> entry = m_blockedActions[pendingActionIndex];
                NotificationActionState actionState = entry.Key.HandleEventAction(entry.Value.Value);
                if (actionState == NotificationActionState.EXECUTED)
                {
                    m_blockedActions.Remove(entry);
                }
            }
        }        
    }
}
