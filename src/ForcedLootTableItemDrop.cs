using System;

[Serializable]
public class ForcedLootTableItemDrop : SCConsumableGameItem
{
}
