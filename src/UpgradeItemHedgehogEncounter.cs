using System;

[Serializable]
public class UpgradeItemHedgehogEncounter : GCNonConsumableGameItem
{
}
