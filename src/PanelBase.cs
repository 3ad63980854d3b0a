using UnityEngine;

/// <summary>
/// A full-screen panel, opened by its PanelID through UI_OPEN_PANEL.
/// </summary>
public abstract class PanelBase : MonoBehaviour
{
    protected UIManager m_uiManager;
    protected UIMessageManager m_messageManager;

    public abstract string PanelID { get; }

    public virtual void Init(UIManager a_uiManager)
    {
        m_uiManager = a_uiManager;
        m_messageManager = a_uiManager.UIMessageManager;
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
