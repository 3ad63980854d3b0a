/// <summary>
/// Serializable offer type that adds nothing to CatGardenPromoOffer.
/// </summary>
[System.Serializable]
public class CatGardenRareCatPromoOffer : CatGardenPromoOffer
{
}
