using System;

/// <summary>
/// Adds no members; only its type sets it apart from other consumables.
/// </summary>
[Serializable]
public class PromotionalPackItem : SCConsumableGameItem
{
}
