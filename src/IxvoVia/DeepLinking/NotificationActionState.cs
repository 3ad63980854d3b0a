namespace IxvoVia.DeepLinking
{
    /// <summary>
    /// What became of a notification action: run, kept for a later retry, held back, or dropped.
    /// </summary>
    public enum NotificationActionState
    {
        EXECUTED,
        DEFERRED,
        BLOCKED,
        DISCARD
    }
}
