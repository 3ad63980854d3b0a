using System;
using UnityEngine;

/// <summary>
/// Rolls a gatcha item: one of its bundled items, picked at random, is given to the player.
/// </summary>
public class GatchaManager
{
	public void TryTriggerGatcha(GatchaRollItem a_rollItem, Action a_onComplete)
	{
		if (a_rollItem == null || a_rollItem.BundleItemsData.Count == 0)
		{
			Debug.LogWarning("TryTriggerGatcha() : nothing to roll");
		}
		else
		{
			string itemID = a_rollItem.BundleItemsData[UnityEngine.Random.Range(0, a_rollItem.BundleItemsData.Count)].ItemID;
			GCGameItemBase item = GameManager.Instance.GameItemConfig.GetItemData(itemID);
			if (item != null)
			{
				Debug.Log("Gatcha '" + a_rollItem.ID + "' rolled '" + itemID + "'");
				GameManager.Instance.GameItemConfig.GrantItem(item, 1);
			}
		}

		a_onComplete();
	}
}
