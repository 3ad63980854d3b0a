using System;
using UnityEngine;

/// <summary>
/// An item counted as currency: granting one adds Value to the player's balance of its type.
/// </summary>
[Serializable]
public abstract class GCConsumableGameItem : GCGameItemBase
{
	[SerializeField]
	protected int m_value;

	public int Value { get { return m_value; } }
}
