/*
 * Abstract subclass of CatPromoOffer, base of DailyCatPromoOffer, with no members.
 */
using UnityEngine;

public abstract class DailyPromoOffer : CatPromoOffer {
}
