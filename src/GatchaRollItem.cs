using System;

[Serializable]
public class GatchaRollItem : SCConsumableGameItem
{
}
