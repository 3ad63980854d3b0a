/*
 * Subclass of CatPromoOfferLayout that adds no fields or behaviour.
 */
using UnityEngine;

public class DailyCommonCatOfferLayout : CatPromoOfferLayout {
}
