namespace PriraRen.Skeleton.Analytics
{
    /// <summary>
    /// Events with a fixed name; providers send the member's name.
    /// </summary>
    public enum PredefinedEvent
    {
        EventLevelUp
    }
}
