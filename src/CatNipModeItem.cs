using System;

[Serializable]
public class CatNipModeItem : SCConsumableGameItem
{
}
