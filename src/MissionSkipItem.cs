using System;

/// <summary>
/// Declares nothing; kept serializable like its SCConsumableGameItem siblings.
/// </summary>
[Serializable]
public class MissionSkipItem : SCConsumableGameItem
{
}
