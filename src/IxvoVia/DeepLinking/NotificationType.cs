namespace IxvoVia.DeepLinking
{
    /// <summary>
    /// DYNAMIC_LINK is the only value, so it is also the default.
    /// </summary>
    public enum NotificationType
    {
        DYNAMIC_LINK
    }
}
