using System;

[Serializable]
public class CommonCatTreatItem : SCConsumableGameItem
{
}
