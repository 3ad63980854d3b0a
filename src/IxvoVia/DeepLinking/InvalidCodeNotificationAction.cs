using UnityEngine;

namespace IxvoVia.DeepLinking
{
    /// <summary>
    /// Takes every notification whose key no action knows, and reports its code as invalid.
    /// </summary>
    public class InvalidCodeNotificationAction : AbstractNotificationAction
    {
        public override void Init(NotificationActionManager a_notificationActionManager)
        {
        }

        public override string ActionName()
        {
            return "invalid";
        }

        public override NotificationActionState HandleEventAction(string a_value, params object[] a_data)
        {
            Debug.LogWarning("InvalidCodeNotificationAction: invalid code \"" + a_value + "\"");
            return NotificationActionState.DISCARD;
        }
    }
}
