/*
 * Downloads a config file whose name is published through remote config, but only when that name
 * differs from the one stored locally. LoadConfigData clears IsConfigReady and reads the remote
 * value. If it matches the cached stored name, the helper is ready at once; otherwise it fetches
 * the file through ArgoManager.GetFromS3. A success before boot has finished hands the text to the
 * subclass's SaveDataToDisk, persists the new name and sets ready. A failure, or having no
 * internet, queues a network task that repeats the download. Subclasses supply the path,
 * extension, remote key, factory name and disk write.
 */
using UnityEngine;
using ZALVOTEC.Models;
using PriraRen.NetworkManager;
using PriraRen.Skeleton.Analytics.Managers;
using PriraRen.Skeleton.Argo;

public abstract class AbstractGameConfigHelper : MonoBehaviour
{
    [SerializeField] private bool m_canActivateAfterBoot = false;

    /// <summary>
    /// GameConfigManager polls this each frame during boot. It stays false if the remote value
    /// can't be read or a download never completes before boot ends.
    /// </summary>
    public bool IsConfigReady { get; private set; }

    /// <summary>
    /// Filled by reference from remote config. The download and UpdateFileName read it when they
    /// run, so a queued retry uses whatever name is current at that time.
    /// </summary>
    private string m_tempFileName = string.Empty;
    private string m_fileName = string.Empty;
    private DataFactory<FileConfig> m_file;

    public void LoadConfigData()
    {
        IsConfigReady = false;

        UpdateFileNameFromRemoteConfig();
    }

    private void UpdateFileNameFromRemoteConfig()
    {
        // A failed lookup leaves IsConfigReady false, and nothing here tries again.
        if (RemoteConfigManager.Instance.TryGetConfigValue(GetRemoteConfigValue(), ref m_tempFileName))
        {
            Debug.Log("temp file name: " + m_tempFileName + " current file name: " + FileName());

            //check to see if hash tag files match
            if (m_tempFileName != FileName())
            {
                LoadNewFileData();
            }
            else
            {
                IsConfigReady = true;
            }
        }
    }

    private string FileName()
    {
        // An empty cached name counts as not loaded, so the factory is read again on every call
        // until a non-empty name has been stored.
        if (m_fileName != string.Empty)
        {
            return m_fileName;
        }

        m_file = new DataFactory<FileConfig>(FileConfigDataFactoryName());
        m_fileName = m_file.Data.m_fileName;
        return m_fileName;
    }

    private void UpdateFileName()
    {
        // m_file is always set by this point, because FileName() runs during the comparison before
        // any download starts.
        m_file.Save(FileConfigDataFactoryName(), new FileConfig{m_fileName = m_tempFileName}, true);
    }

    private void OnGetData(string a_response)
    {
        Debug.Log(a_response);
        
        // Once boot has finished, the response is neither saved nor recorded as the stored name.
        // The next LoadConfigData therefore still sees the old name and downloads again.
        if (GameConfigManager.Instance.IsBootFinished)
        {
            if (!m_canActivateAfterBoot)
            {
                //this file needs to load on app start, failsafe
            }
        }
        else
        {
            SaveDataToDisk(a_response);
            UpdateFileName();
            IsConfigReady = true;
        }
    }

    private void OnFailGetData(HTTPResponse a_response)
    {
        Debug.LogError("Failed to get file: " + a_response.body);
        // Retrying through the network manager means a failed request keeps repeating until one
        // succeeds. This includes the failure GetFromS3 reports while Argo is not initialised.
        NetworkManager.Instance.AddNetworkManagerTask(GetFileTask());
    }

    private void LoadNewFileData()
    {
        if (NetworkManager.Instance.InternetAvailable())
        {
            ArgoManager.Instance.GetFromS3(FilePath(), m_tempFileName, FileExtension(), OnGetData, OnFailGetData);
        }
        else
        {
            // Offline requests aren't dropped. They wait as a task that calls back into this
            // method.
            NetworkManager.Instance.AddNetworkManagerTask(GetFileTask());
        }
    }

    private NetworkManagerTask GetFileTask()
    {
        return new NetworkManagerTask
        {
            m_requiredAction = LoadNewFileData,
            m_taskName = "LoadNewFileDataTask",
            m_timeDelayBeforeTrigger = 30f
        };
    }

    protected abstract string FilePath();
    protected abstract string FileConfigDataFactoryName();
    protected abstract string FileExtension();
    protected abstract RemoteConfigValueManager.RemoteConfigValue GetRemoteConfigValue();

    protected abstract void SaveDataToDisk(string a_data);

    protected class FileConfig
    {
        public string m_fileName = string.Empty;
    }
}
