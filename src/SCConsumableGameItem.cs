using System;

/// <summary>
/// Base of the game's own consumable kinds.
/// </summary>
[Serializable]
public abstract class SCConsumableGameItem : GCConsumableGameItem
{
}
