using System;

[Serializable]
public class DoubledGameItem : SCConsumableGameItem
{
}
