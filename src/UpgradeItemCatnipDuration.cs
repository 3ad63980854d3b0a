using System;

[Serializable]
public class UpgradeItemCatnipDuration : GCNonConsumableGameItem
{
}
