using System;

[Serializable]
public class ButterflyItem : SCConsumableGameItem
{
}
