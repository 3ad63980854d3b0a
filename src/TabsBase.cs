using UnityEngine;

/// <summary>
/// A tab inside a panel.
/// </summary>
public abstract class TabsBase : MonoBehaviour
{
    protected UIManager m_uiManager;

    public virtual void Init(UIManager a_uiManager)
    {
        m_uiManager = a_uiManager;
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }
}
