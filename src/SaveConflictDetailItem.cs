/*
 * Displays one labelled figure in the save-conflict view, and pairs each SaveDataType with a
 * localized label that can be edited in the inspector.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class SaveConflictDetailItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_name;
    [SerializeField]
    private TextMeshProUGUI m_quantity;
    [SerializeField]
    private SaveDataType m_saveDataType;

    public SaveDataType SaveDataType { get { return m_saveDataType; } }

    public void Init(string a_name, string a_quantity)
    {
        m_name.text = a_name;
        m_quantity.text = a_quantity;
    }

    public void Init(string a_quantity, List<LocalizedTermSaveType> a_localisationLookUp)
    {
        m_quantity.text = a_quantity;
        // If the list holds duplicates, the first entry with this row's type wins. A null list
        // makes FirstOrDefault throw.
        LocalizedTermSaveType matchingTerm = a_localisationLookUp.FirstOrDefault(entry => entry.m_saveDataType == m_saveDataType);
        if (matchingTerm != null)
        {
            m_name.text = matchingTerm.m_localisedTerm;
        }
        else
        {
            // Rows whose type has no entry show a placeholder rather than a stale name.
            m_name.text = "...";
        }
    }
}

[System.Serializable]
public class LocalizedTermSaveType
{
    public I2.Loc.LocalizedString m_localisedTerm;
    public SaveDataType m_saveDataType;
}
