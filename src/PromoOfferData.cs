using UnityEngine;

/// <summary>
/// The pack picture and the discount, in percent, that a promo offer shows.
/// </summary>
[System.Serializable]
public class PromoOfferData
{
    public Sprite m_promoSprite;
    public int m_percentAmount;

    public string AmountWithPercentSymbol { get { return m_percentAmount + "%"; } }
}
