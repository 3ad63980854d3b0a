using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the UI message manager, inits the panels and tabs, opens the panel named by UI_OPEN_PANEL
/// (closing the others) and the daily quest tab on OPEN_DAILY_QUEST_TAB.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    [SerializeField]
    private List<PanelBase> m_panels = new List<PanelBase>();
    [SerializeField]
    private List<TabsBase> m_tabs = new List<TabsBase>();

    private UIMessageManager m_uiMessageManager = new UIMessageManager();

    public UIMessageManager UIMessageManager { get { return m_uiMessageManager; } }
    /// <summary>
    /// Forwards to GameManager on each read; nothing is cached.
    /// </summary>
    public GameItemsConfig GameItemsConfig { get { return GameManager.Instance.GameItemConfig; } }
    public GCGameConfigManagerBase GCGameConfigManagerBase { get { return GCGameConfigManagerBase.Instance; } }

    private void Awake()
    {
        // Instance is set before panels and tabs initialise, so their Init may already use it.
        Instance = this;
        foreach (PanelBase panel in m_panels)
        {
            panel.Init(this);
        }
        foreach (TabsBase tab in m_tabs)
        {
            tab.Init(this);
        }
        m_uiMessageManager.Subscribe(UIMessages.UI_OPEN_PANEL, OnOpenPanel);
        m_uiMessageManager.Subscribe(UIMessages.OPEN_DAILY_QUEST_TAB, OnOpenDailyQuestTab);
    }

    private void OnOpenPanel(params object[] a_data)
    {
        // a_data[0] must be a string panel ID. Every other panel is closed, so an unknown ID
        // closes all.
        string panelID = (string)a_data[0];
        Debug.Log("UIManager: opening panel " + panelID);
        foreach (PanelBase panel in m_panels)
        {
            if (panel.PanelID == panelID)
            {
                panel.Open();
            }
            else
            {
                panel.Close();
            }
        }
    }

    private void OnOpenDailyQuestTab(params object[] a_data)
    {
        // Opens each DailyQuestTab; other tabs are left as they are.
        foreach (TabsBase tab in m_tabs)
        {
            if (tab is DailyQuestTab)
            {
                tab.Open();
            }
        }
    }
}
