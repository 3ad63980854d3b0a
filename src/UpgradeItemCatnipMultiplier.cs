using System;

[Serializable]
public class UpgradeItemCatnipMultiplier : GCNonConsumableGameItem
{
}
