/*
 * Shows one bundled reward entry by looking up the full item definition by ID in the game's item
 * config, then filling in the name, sprite and amount. Only consumable items show their Value as
 * the amount; for other items the amount text is blank.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVia.PlayerRewards
{
public class PlayerRewardUIItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_itemNameText;
    [SerializeField]
    private TextMeshProUGUI m_itemAmountText;
    [SerializeField]
    private Image m_itemImage;

    public void SetContent(GCGameItemBase.BundledItemData a_itemData)
    {
        GCGameItemBase itemData = GameManager.Instance.GameItemConfig.GetItemData(a_itemData.ItemID);
        m_itemNameText.text = itemData.Name;
        m_itemImage.sprite = itemData.UISprite;
        if (itemData is GCConsumableGameItem)
        {
            m_itemAmountText.text = ((GCConsumableGameItem)itemData).Value.ToString();
        }
        else
        {
            m_itemAmountText.text = string.Empty;
        }
    }

}
}
