/*
 * Abstract subclass of DailyPromoOffer that declares no members of its own.
 */
using UnityEngine;

public abstract class DailyCatPromoOffer: DailyPromoOffer {
}
