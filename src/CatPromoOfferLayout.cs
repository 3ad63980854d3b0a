using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The layout of a cat offer: the cat, the offer texts and the amounts the offer's pack gives.
/// </summary>
public class CatPromoOfferLayout : MonoBehaviour
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI subTitle;
    public TextMeshProUGUI m_catName;
    public TextMeshProUGUI m_catBio;
    public Image m_catPhoto;
    public TextMeshProUGUI m_butterfliesReward;
    public TextMeshProUGUI m_gemsReward;

    public int GetButterfliesAmount(GCGameItemBase a_offerItem)
    {
        return GetBundledAmount<ButterflyItem>(a_offerItem);
    }

    public int GetGemsAmount(GCGameItemBase a_offerItem)
    {
        return GetBundledAmount<LegendaryCatTreatItem>(a_offerItem);
    }

    private int GetBundledAmount<T>(GCGameItemBase a_offerItem) where T : GCConsumableGameItem
    {
        int amount = 0;
        foreach (GCGameItemBase.BundledItemData bundledItem in a_offerItem.BundleItemsData)
        {
            T itemData = GameManager.Instance.GameItemConfig.GetItemData(bundledItem.ItemID) as T;
            if (itemData != null)
            {
                amount += itemData.Value;
            }
        }
        return amount;
    }
}
