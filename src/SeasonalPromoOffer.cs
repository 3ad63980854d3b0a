/// <summary>
/// Base of the offers tied to a season or holiday.
/// </summary>
[System.Serializable]
public abstract class SeasonalPromoOffer : PromoOffer
{
}
