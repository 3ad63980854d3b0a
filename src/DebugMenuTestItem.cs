using System;

[Serializable]
public class DebugMenuTestItem : SCConsumableGameItem
{
}
