/*
 * Runs the panel that lets the player choose between local and cloud saves when ArgoManager
 * reports that they need syncing. On that report the panel sends both GameData snapshots through
 * the UI message manager, then asks for itself to be opened. OnLoadConflictData fills one
 * container per side and hands each container its resolve method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using IxvoVia.PopupManager;
using PriraRen.Skeleton.Argo;

public class SaveConflictPanel : PanelBase
{
    [SerializeField]
    private SaveConflictDataContainer m_localSave;
    [SerializeField]
    private SaveConflictDataContainer m_cloudSave;
    [SerializeField]
    private List<LocalizedTermSaveType> m_localisationLookUp = new List<LocalizedTermSaveType>();

    public override string PanelID { get { return UIPanelNames.SAVE_CONFLICT; } }

    public override void Init(UIManager a_uiManager)
    {
        base.Init(a_uiManager);
        m_messageManager.Subscribe(UIMessages.LOAD_CONFLICT_DATA, OnLoadConflictData);
        ArgoManager.RegisterOnUserSyncRequiredCallback(OnUserSyncRequired);
    }

    private void OnUserSyncRequired()
    {
        // Payload order matters: index 0 is read as local data and index 1 as cloud data.
        m_messageManager.Send(UIMessages.LOAD_CONFLICT_DATA, ArgoManager.Instance.CurrentUser.gameData, ArgoManager.Instance.CloudUser.gameData);
        m_messageManager.Send(UIMessages.UI_OPEN_PANEL, UIPanelNames.SAVE_CONFLICT);
    }

    private void OnLoadConflictData(params object[] a_data)
    {
        // A payload with fewer than two items, or with items of another type, makes these indexes
        // or casts throw.
        GameData localGameData = (GameData)a_data[0];
        GameData cloudGameData = (GameData)a_data[1];

        m_localSave.Init(localGameData, ArgoManager.Instance.LastLocalDataSavedToArgoTime.ToString(), OnResolveToLocalDataSelected, m_localisationLookUp);
        m_cloudSave.Init(cloudGameData, ArgoManager.Instance.LastCloudDataSaveTime.ToString(), OnResolveToCloudDataSelected, m_localisationLookUp);

    }

    private void OnResolveToLocalDataSelected()
    {
        Debug.LogWarning("OnResolveToLocalDataSelected");
        if (ArgoManager.Instance != null)
        {
            ArgoManager.Instance.ResolveConflictToLocal();
        }
        // The main-menu request is sent even when no ArgoManager instance exists. The cloud choice
        // sends no navigation message.
        m_uiManager.UIMessageManager.Send(UIMessages.UI_OPEN_PANEL, UIPanelNames.MAIN_MENU);
    }

    private void OnResolveToCloudDataSelected()
    {
        Debug.LogWarning("OnResolveToCloudDataSelected");
        if (ArgoManager.Instance != null)
        {
            ArgoManager.Instance.ResolveConflictToCloud();
        }
    }
}
