namespace IxvoVia.Adverts
{
    /// <summary>
    /// What happened to a requested or shown advert.
    /// </summary>
    public enum AdvertEventEnum
    {
        REQUEST_FAILURE,
        NOT_AVAILABLE,
        STARTED,
        FINISHED,
        AD_COMPLETE,
        REWARDED_VIDEO_FAILURE,
        BANNER_CLICKED,
        BANNER_ERROR,
        BANNER_HAS_REDIRECTED_USER
    }
}
