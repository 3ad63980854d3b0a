using System;

/// <summary>
/// Looked up by type and ID in DealPopupDressing; declares nothing itself.
/// </summary>
[Serializable]
public class PromotionalPackOneShotItem : SCConsumableGameItem
{
}
