/*
 * Serializable subclass of DailyCatPromoOffer that declares no members of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DailyLegendaryCatPromoOffer : DailyCatPromoOffer {
}
