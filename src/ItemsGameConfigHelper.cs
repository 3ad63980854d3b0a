/// <summary>
/// Supplies the base helper with the items catalogue settings (file name, json extension, a data
/// factory name and the remote config entry m_itemsConfig) and saves downloaded text to disk.
/// </summary>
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


    protected override PriraRen.Skeleton.Analytics.Managers.RemoteConfigValueManager.RemoteConfigValue GetRemoteConfigValue()
    {
        return PriraRen.Skeleton.Analytics.Managers.RemoteConfigValueManager
            .m_itemsConfig;
    }


    /// <summary>
    /// Writes the downloaded catalogue to items.json under the data path.
    /// </summary>
    protected override void SaveDataToDisk(string a_data)
    {
        // WriteAllText replaces any existing file, so each save keeps only the latest download.
        System.IO.File.WriteAllText(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, FilePath() + "." + FileExtension()), a_data);
    }
}
