using System;

[Serializable]
public class UnlockableGameItem : GCNonConsumableGameItem
{
}
