/*
 * Passes a reward notification on to the player reward manager once the backend connection state
 * allows it. HandleEventAction discards the notification when no manager is assigned. Otherwise it
 * uses GetActionState to map the connection state to BLOCKED, DISCARD or EXECUTED, and forwards
 * the reward ID and extra data only when the result is EXECUTED. Init stores the notification
 * action manager it is given.
 */
using PriraRen.Skeleton.Argo;
using IxvoVia.DeepLinking;
using UnityEngine;

namespace IxvoVia.PlayerRewards
{
public class PlayerRewardNotificationAction : AbstractNotificationAction
{
    [SerializeField]
    private PlayerRewardManager m_playerRewardManager;
    protected NotificationActionManager m_notificationActionManager;

    public override void Init(NotificationActionManager a_notificationActionManager)
    {
        m_notificationActionManager = a_notificationActionManager;
    }

    public override string ActionName()
    {
        return "rwrd";
    }

    // ==============================================================================
    // ACTION HANDLER -------------------------------------------------------------------
    // ==============================================================================
    public override NotificationActionState HandleEventAction(string a_rewardID, params object[] a_permissionData)
    {
        // The manager is a serialized reference, so a missing Inspector assignment discards the
        // notification instead of leaving it blocked for retry.
        if (m_playerRewardManager == null)
        {
            Debug.LogError("PlayerRewardNotificationAction: No PlayerRewardManager found!");
            return NotificationActionState.DISCARD;
        }

        // Only a fully synced user receives the reward; the state is read again below for the
        // return value.
        if (GetActionState() == NotificationActionState.EXECUTED)
        {
            m_playerRewardManager.ReceiveDynamicLinkData(a_rewardID, a_permissionData);
        }

        return GetActionState();
    }

    public NotificationActionState GetActionState()
    {
        // Sync or save in progress gives BLOCKED, any failure state gives DISCARD, and only
        // USER_SYNCED gives EXECUTED; unlisted states fall back to BLOCKED.
        switch (ArgoManager.Instance.CurrentConnectionState)
        {
            case ArgoManager.ConnectionState.AWAITING_CONNECTION:
            case ArgoManager.ConnectionState.USER_SYNC_REQUIRED:
            case ArgoManager.ConnectionState.FETCH_USER_DATA:
            case ArgoManager.ConnectionState.AWAITING_USER_DATA:
            case ArgoManager.ConnectionState.SAVING_TO_ARGO:
                return NotificationActionState.BLOCKED;
            case ArgoManager.ConnectionState.CONNECTION_FAILED:
            case ArgoManager.ConnectionState.GET_USER_DATA_FAILED:
            case ArgoManager.ConnectionState.SAVE_USER_DATA_FAILED:
                return NotificationActionState.DISCARD;
            case ArgoManager.ConnectionState.USER_SYNCED:
                return NotificationActionState.EXECUTED;
            default:
                return NotificationActionState.BLOCKED;
        }
    }
}
}
