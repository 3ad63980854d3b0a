using System;

/// <summary>
/// Empty subclass; the distinct type is what identifies this consumable.
/// </summary>
[Serializable]
public class LivesItem : SCConsumableGameItem
{
}
