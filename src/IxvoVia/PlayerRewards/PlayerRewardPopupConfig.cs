/*
 * Popup configuration that also carries the marketing reward item whose bundled items the reward
 * dressing lists.
 */
using IxvoVia.PopupManager;

namespace IxvoVia.PlayerRewards
{
public class PlayerRewardPopupConfig : PopUpConfig
{
    private MarketingRewardItem m_marketingRewardItem;

    public MarketingRewardItem MarketingRewardItem { get { return m_marketingRewardItem; } set { m_marketingRewardItem = value; } }
}
}
