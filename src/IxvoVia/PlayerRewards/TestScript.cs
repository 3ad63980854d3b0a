/*
 * Debug keyboard hooks polled every frame. Pressing C builds a reward from the two configured
 * items and opens the player reward popup directly. Pressing D runs the reward notification action
 * with ID "1" and logs the resulting state.
 */
using IxvoVia.DeepLinking;
using IxvoVia.PopupManager;
using UnityEngine;

namespace IxvoVia.PlayerRewards
{
public class TestScript : MonoBehaviour
{
    [SerializeField]
    private GCGameItemReference m_item1;
    [SerializeField]
    private GCGameItemReference m_item2;
    [SerializeField]
    private PlayerRewardNotificationAction m_notificationAction;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Starts from an empty item array; both configured items are then added one at a time.
            MarketingRewardItem rewardItem = new MarketingRewardItem("Super Awesome Promo", new GCGameItemBase[] { });

            rewardItem.AddBundledItem(GameManager.Instance.GameItemConfig.GetItemData(m_item1.m_itemID));
            rewardItem.AddBundledItem(GameManager.Instance.GameItemConfig.GetItemData(m_item2.m_itemID));

            // No title, body or button is set here, unlike in CallNewRewardPopup.
            PlayerRewardPopupConfig config = new PlayerRewardPopupConfig();
            config.m_dressingType = PopupDressingType.PLAYER_REWARD_POPUP;
            config.MarketingRewardItem = rewardItem;
            PopUpManager.Instance.OpenPopUp(config);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            // A null literal for a params array makes a_permissionData itself null rather than
            // empty, and that null reaches ReceiveDynamicLinkData when the state is EXECUTED.
            NotificationActionState state = m_notificationAction.HandleEventAction("1", null);
            Debug.LogWarning("----- NotificationState: " + state.ToString());
        }
    }
}
}
