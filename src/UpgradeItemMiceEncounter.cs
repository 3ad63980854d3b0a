using System;

[Serializable]
public class UpgradeItemMiceEncounter : GCNonConsumableGameItem
{
}
