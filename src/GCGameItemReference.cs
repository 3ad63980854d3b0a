using System;

/// <summary>
/// Names a catalogue item by its ID.
/// </summary>
[Serializable]
public class GCGameItemReference
{
	public string m_itemID;
}
