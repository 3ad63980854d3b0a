/// <summary>
/// Adds nothing to CatPromoOfferLayout; everything it does is inherited.
/// </summary>
public class CatGardenRareCatOfferLayout : CatPromoOfferLayout
{
}
