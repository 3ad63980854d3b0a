using TMPro;
using UnityEngine;

/// <summary>
/// The Easter part of the promotion pop-up: the offer's title and subtitle.
/// </summary>
public class EasterSeasonalPromoOfferLayout : MonoBehaviour
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI subTitle;

    public void Init(SeasonalPromoOffer a_seasonalOffer)
    {
        title.text = a_seasonalOffer.Title;
        subTitle.text = a_seasonalOffer.SubTitle;
    }
}
