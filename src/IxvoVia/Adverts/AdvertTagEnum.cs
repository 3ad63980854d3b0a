namespace IxvoVia.Adverts
{
    /// <summary>
    /// Where an advert is placed; the name of a value is the provider's placement ID.
    /// </summary>
    public enum AdvertTagEnum
    {
        DEFAULT
    }
}
