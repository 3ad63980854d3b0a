/// <summary>
/// Abstract shared base for the garden offers, adding nothing to CatPromoOffer.
/// </summary>
public abstract class CatGardenPromoOffer : CatPromoOffer
{
}
