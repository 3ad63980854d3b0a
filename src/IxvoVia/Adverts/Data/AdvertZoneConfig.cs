namespace IxvoVia.Adverts.Data
{
    /// <summary>
    /// One advert zone: the type of advert and the placement it is shown in.
    /// </summary>
    [System.Serializable]
    public class AdvertZoneConfig
    {
        public AdvertTypeEnum m_advertType;
        public AdvertTagEnum m_advertTag;
    }
}
