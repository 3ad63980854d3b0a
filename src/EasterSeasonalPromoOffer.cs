/// <summary>
/// The Easter offer, shown with the Easter layout.
/// </summary>
[System.Serializable]
public class EasterSeasonalPromoOffer : SeasonalPromoOffer
{
}
