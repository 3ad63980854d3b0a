using System;

[Serializable]
public class HeadStartItem : SCConsumableGameItem
{
}
