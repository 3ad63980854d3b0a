using System;

[Serializable]
public class CharacterTrailItem : GCNonConsumableGameItem
{
}
