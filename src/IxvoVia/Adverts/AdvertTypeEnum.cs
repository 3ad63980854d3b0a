namespace IxvoVia.Adverts
{
    /// <summary>
    /// NONE comes first, so it is the default of an unset value.
    /// </summary>
    public enum AdvertTypeEnum
    {
        NONE,
        BANNER,
        INTERSTITIAL,
        OFFER_WALL,
        REWARDED_VIDEO
    }
}
