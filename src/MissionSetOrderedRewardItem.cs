using System;

/// <summary>
/// No members of its own; behaviour comes wholly from SCConsumableGameItem.
/// </summary>
[Serializable]
public class MissionSetOrderedRewardItem : SCConsumableGameItem
{
}
