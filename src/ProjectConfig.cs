using UnityEngine;

/// <summary>
/// Per-project store settings.
/// </summary>
public class ProjectConfig : ScriptableObject
{
    [SerializeField]
    private int m_iOSAppID;

    public int IOSAppID { get { return m_iOSAppID; } }
}
