public class ItemsGameConfigHelper : AbstractGameConfigHelper
{


    protected override string FilePath()
    {
        return "items";
    }


    protected override string FileConfigDataFactoryName()
    {

        return "ItemsConfigDataFactory";
    }


    protected override string FileExtension()
    {
        return "json";
    }


    /// <summary>
    /// Links this helper to the shared items setting, whose fallback is "items_v1".
    /// </summary>
    protected override PriraRen.Skeleton.Analytics.Managers.RemoteConfigValueManager.RemoteConfigValue GetRemoteConfigValue()
    {
        return PriraRen.Skeleton.Analytics.Managers.RemoteConfigValueManager
            .m_itemsConfig;
    }


    /// <summary>
    /// Left empty, so nothing is written to disk by this helper.
    /// </summary>
    protected override void SaveDataToDisk(string a_data)
    {

    }
}
