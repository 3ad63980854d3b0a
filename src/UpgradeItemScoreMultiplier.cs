using System;

[Serializable]
public class UpgradeItemScoreMultiplier : GCNonConsumableGameItem
{
}
