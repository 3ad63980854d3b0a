using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The consumable kinds every new player starts with, and how many of each.
/// </summary>
[Serializable]
public class StaticItemData
{
	[Serializable]
	public class ConsumableItemData
	{
		// The consumable's full type name, as the user's currency data is keyed.
		[SerializeField]
		private string m_typeName;
		[SerializeField]
		private int m_startingUserQuantity;

		public string TypeName { get { return m_typeName; } }
		public int StartingUserQuantity { get { return m_startingUserQuantity; } }
	}

	[SerializeField]
	private List<ConsumableItemData> m_consumableItemDatas = new List<ConsumableItemData>();

	public List<ConsumableItemData> ConsumableItemDatasList { get { return m_consumableItemDatas; } }
}
