using System;

[Serializable]
public class UpgradeItemOscarEncounter : GCNonConsumableGameItem
{
}
