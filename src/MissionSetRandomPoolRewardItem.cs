using System;

/// <summary>
/// Type-only subclass of SCConsumableGameItem; it declares nothing new.
/// </summary>
[Serializable]
public class MissionSetRandomPoolRewardItem : SCConsumableGameItem
{
}
