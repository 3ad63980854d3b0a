[System.Serializable]
public class EasterSeasonalPromoOffer : SeasonalPromoOffer
{
}
