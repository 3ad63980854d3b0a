using System;

[Serializable]
public class CatGardenPanelRewardItem : SCConsumableGameItem
{
}
