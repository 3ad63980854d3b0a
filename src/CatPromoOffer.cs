/// <summary>
/// Base of the offers that come with a cat skin.
/// </summary>
[System.Serializable]
public abstract class CatPromoOffer : PromoOffer
{
}
