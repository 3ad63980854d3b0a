using System;
using UnityEngine;

/// <summary>
/// An item the player owns once and may equip.
/// </summary>
[Serializable]
public class GCNonConsumableGameItem : GCGameItemBase
{
	[SerializeField]
	protected bool m_canEquipMultipleAtOnce;

	public bool CanEquipMultipleAtOnce { get { return m_canEquipMultipleAtOnce; } }
}
