/*
 * Opens one of three popups for a reward outcome: already claimed, expired, or newly granted. The
 * first two build a plain PopUpConfig with a localized title and body and use the small generic
 * dressing. The new-reward popup builds a PlayerRewardPopupConfig that carries the item, so the
 * reward dressing can list its contents. Each popup has a single green OK button with no callback
 * and is handed to the popup manager singleton.
 */
using I2.Loc;
using IxvoVia.PopupManager;
using UnityEngine;

namespace IxvoVia.PlayerRewards
{
public class PlayerRewardPopupHandler : MonoBehaviour
{
    [SerializeField]
    private LocalizedString m_alreadyClaimedTitle;
    [SerializeField]
    private LocalizedString m_alreadyClaimedBody;
    [SerializeField]
    private LocalizedString m_newRewardTitle;
    [SerializeField]
    private LocalizedString m_newRewardBody;
    [SerializeField]
    private LocalizedString m_expiredRewardTitle;
    [SerializeField]
    private LocalizedString m_expiredRewardBody;

    [SerializeField]
    private LocalizedString m_OKButtonText;

    public void CallAlreadyClaimedPopup()
    {
        PopUpConfig config = new PopUpConfig();

        config.SetTitleText(m_alreadyClaimedTitle);
        config.SetBodyText(m_alreadyClaimedBody);
        config.m_firstButton = new PopUpButtonConfig(m_OKButtonText, null, PopUpButtonColor.GREEN);
        config.m_dressingType = PopupDressingType.GENERIC_SMALL_POPUP;

        PopUpManager.Instance.OpenPopUp(config);
    }

    public void CallExpiredRewardPopup()
    {
        PopUpConfig config = new PopUpConfig();

        config.SetTitleText(m_expiredRewardTitle);
        config.SetBodyText(m_expiredRewardBody);
        config.m_firstButton = new PopUpButtonConfig(m_OKButtonText, null, PopUpButtonColor.GREEN);
        config.m_dressingType = PopupDressingType.GENERIC_SMALL_POPUP;

        PopUpManager.Instance.OpenPopUp(config);
    }

    public void CallNewRewardPopup(MarketingRewardItem a_item)
    {
        PlayerRewardPopupConfig config = new PlayerRewardPopupConfig();
        // The item must be set before opening, because the reward dressing iterates its bundled
        // items when populating.
        config.MarketingRewardItem = a_item;

        config.SetTitleText(m_newRewardTitle);
        config.SetBodyText(m_newRewardBody);

        config.m_dressingType = PopupDressingType.PLAYER_REWARD_POPUP;

        config.m_firstButton = new PopUpButtonConfig(m_OKButtonText, null, PopUpButtonColor.GREEN);

        PopUpManager.Instance.OpenPopUp(config);
    }
}
}
