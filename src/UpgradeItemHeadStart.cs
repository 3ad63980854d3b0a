using System;

[Serializable]
public class UpgradeItemHeadStart : GCNonConsumableGameItem
{
}
