using System;

[Serializable]
public class UpgradeItemRoystenEncounter : GCNonConsumableGameItem
{
}
