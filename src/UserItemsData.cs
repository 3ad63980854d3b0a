/*
 * Keeps a user's soft-currency balances and, per item type, the IDs of owned and equipped items in
 * serializable lists, with dictionaries keyed by type-name strings built over those same entry
 * objects for fast lookup. Init must run after construction or after SetNewData and before any
 * other call: it gives default currency amounts once and rebuilds both lookups, which every
 * accessor reads. The private retrieval helpers create and register an empty entry for a type they
 * have not seen, so queries can grow the saved lists. Spending and purchasing deduct from a
 * balance only when it covers the whole cost.
 */
using System;
using System.Collections.Generic;

using Normeno.SDK.Argo.Models;

using UnityEngine;

[Serializable]
public class UserItemsData : BaseModel
{
	// *** CURRENCY
	//----------------------------------------------------------------------------------------
	
	[Serializable]
	public class UserSoftCurrencyData
	{
		/// <summary>
		/// Key for the currency lookup. Init fills it from TypeName, the retrieval helpers from
		/// Type.ToString(), and purchases match it against SoftCurrencyType, so all three strings
		/// must agree for one balance.
		/// </summary>
		public string m_currencyName;
		public int m_quantity;
	}

	/// <summary>
	/// Serialized, so once true Init never resets balances to their starting amounts again,
	/// including after the data is reloaded.
	/// </summary>
	[SerializeField]
	private bool m_hasRunItemInitialisation = false;

	[SerializeField]
	private List<UserSoftCurrencyData> m_userCurrencyData = new List<UserSoftCurrencyData>();
	/// <summary>
	/// Not serialized and null until Init runs. It holds the same objects as the list, so changes
	/// made through it are saved.
	/// </summary>
	private Dictionary<string, UserSoftCurrencyData> m_userCurrencyDataLookup;

	// *** NON_CONSUMABLES
	//----------------------------------------------------------------------------------------

	[Serializable]
	public class UserItemData
	{
		/// <summary>
		/// Key for the item lookup, matched against an item's ItemType or typeof(T).ToString().
		/// </summary>
		public string           m_itemType;      // e.g. MonkeyHat, GalleonHead, FungusHead, etc
		public List<string>     m_ownedItems = new List<string>();   // e.g. lucky_apple, onan, blip, twitch, etc
		public List<string>     m_equipedItems = new List<string>(); // e.g. candy_hat, etc
	}

	[SerializeField]
	private List<UserItemData> m_userItemData = new List<UserItemData>();
	private Dictionary<string, UserItemData> m_userItemDataLookup;

	//----------------------------------------------------------------------------------------

	public UserItemsData()
	{
	}

	/// <summary>
	/// Takes over the source's list references rather than copying them. Because the lookups are
	/// not rebuilt here, Init must run next or lookups keep pointing at the old entries.
	/// </summary>
	public void SetNewData(UserItemsData a_newUserItemData)
	{
		this.m_userCurrencyData = a_newUserItemData.m_userCurrencyData;
		this.m_userItemData = a_newUserItemData.m_userItemData;
		m_hasRunItemInitialisation = a_newUserItemData.m_hasRunItemInitialisation;
	}

	public void Init(StaticItemData a_staticItemData)
	{
		// If this user has not had its items initialised -> (Assign default Amounts)
		if (!m_hasRunItemInitialisation)
		{
			// Currency
			m_userCurrencyData.Clear();
			// Clearing first leaves exactly one entry per consumable, each at its starting
			// quantity.
			for (int i = 0; i < a_staticItemData.ConsumableItemDatasList.Count; ++i)
			{
				m_userCurrencyData.Add(new UserSoftCurrencyData
				{
					m_currencyName = a_staticItemData.ConsumableItemDatasList[i].TypeName,
					m_quantity = a_staticItemData.ConsumableItemDatasList[i].StartingUserQuantity
				});
			}
			m_hasRunItemInitialisation = true;
		}

		// Currency (Update lookup)
		m_userCurrencyDataLookup = new Dictionary<string,UserSoftCurrencyData>();
		for (int i = 0; i < m_userCurrencyData.Count; ++i)
		{
			// Dictionary.Add throws on a repeated key, so currency names in the saved list must be
			// unique; the same holds for item types below.
			m_userCurrencyDataLookup.Add(m_userCurrencyData[i].m_currencyName, m_userCurrencyData[i]);
		}
		
		// Non-Consumables (Update Lookup)
		m_userItemDataLookup = new Dictionary<string, UserItemData>();
		for (int i = 0; i < m_userItemData.Count; ++i)
		{
			m_userItemDataLookup.Add(m_userItemData[i].m_itemType, m_userItemData[i]);
		}
	}
	
	// Non-Consumables

	public bool IsItemEquiped(GCNonConsumableGameItem a_nonConsumableItem)
	{
		UserItemData nonConsumableData = GetUserItemDataForNonConsumable(a_nonConsumableItem);
		// The helper creates an empty entry for an unseen type, so this returns false instead of
		// failing.
		return nonConsumableData.m_equipedItems.Contains(a_nonConsumableItem.ID);
	}
	
	public bool DoesUserOwnItem(GCNonConsumableGameItem a_nonConsumableItem)
	{
		UserItemData nonConsumableData = this.GetUserItemDataForNonConsumable(a_nonConsumableItem);
		return nonConsumableData.m_ownedItems.Contains(a_nonConsumableItem.ID);
	}
	
	/// <summary>
	/// Only the first equipped ID is returned, or null when nothing is equipped, even for types
	/// that allow several.
	/// </summary>
	public string GetCurrentlyEquipedItemID<T>() where T : GCNonConsumableGameItem
	{
		UserItemData nonConsumableData = GetUserItemDataForNonConsumable<T>();
		if (nonConsumableData.m_equipedItems.Count > 0)
		{
			return nonConsumableData.m_equipedItems[0];
		}
		return null;
	}
	
	public int GetNumItemOwned(Type a_itemTye)
	{
		// An unknown type gets a new empty entry here, so its count comes back as 0.
		UserItemData nonConsumableData = this.GetUserItemDataForNonConsumable(a_itemTye.ToString());
		if (nonConsumableData != null)
		{
			return nonConsumableData.m_ownedItems.Count;
		}
		return 0;
	}

	public List<string> GetItemsOwned<T>() where T : GCNonConsumableGameItem
	{
		UserItemData nonConsumableData = this.GetUserItemDataForNonConsumable<T>();
		if (nonConsumableData != null)
		{
			// This is the live list, so changes a caller makes alter saved ownership.
			return nonConsumableData.m_ownedItems;
		}
		return null;
	}

	public bool MarkItemAsOwned(GCNonConsumableGameItem a_nonConsumableItem)
	{
		UserItemData nonConsumableData = GetUserItemDataForNonConsumable(a_nonConsumableItem);

		// Check that item data and the list contained in the item data, is not null
		if(nonConsumableData == null || nonConsumableData.m_ownedItems == null)
		{
			Debug.LogWarning("itemData is null or itemData.m_ownedItems is null");
			return false;
		}

		// Rejecting repeats keeps each ID at most once in the owned list.
		if(nonConsumableData.m_ownedItems.Contains(a_nonConsumableItem.ID))
		{
			Debug.LogWarning("MarkItemAsOwned(): Item '" + a_nonConsumableItem.ID + "' is already owned!");
			return false;
		}
		nonConsumableData.m_ownedItems.Add(a_nonConsumableItem.ID);
		return true;
	}
	
	public bool MarkItemAsEquiped(GCNonConsumableGameItem a_nonConsumableItem)
	{
		UserItemData nonConsumableData = this.GetUserItemDataForNonConsumable(a_nonConsumableItem);
		// Only owned items can be equipped.
		if (!nonConsumableData.m_ownedItems.Contains(a_nonConsumableItem.ID))
		{
			Debug.LogWarning("MarkItemAsEquiped(): Item '" + a_nonConsumableItem.ID + "' is not owned by the user! Can't equip it.");
			return false;
		}
	
		// Can Equip Multiple at a time?
		if (a_nonConsumableItem.CanEquipMultipleAtOnce)
		{
			nonConsumableData.m_equipedItems.Add(a_nonConsumableItem.ID);
		}
		else
		{
			// Replacing the list leaves one equipped item: with [a] equipped, equipping b gives
			// [b].
			nonConsumableData.m_equipedItems = new List<string> { a_nonConsumableItem.ID };
		}
		return true;
	}
	
	public void UnmarkItemAsOwned(GCNonConsumableGameItem a_nonConsumableItem)
	{
		UserItemData nonConsumableData = this.GetUserItemDataForNonConsumable(a_nonConsumableItem);
		if (!nonConsumableData.m_ownedItems.Contains(a_nonConsumableItem.ID))
		{
			Debug.LogWarning("UnmarkItemAsOwned(): Item '" + a_nonConsumableItem.ID + "' isn't owned anyway!");
			return;
		}
		
		// Remove but also check if it's equiped, and then remove it from there as well
		nonConsumableData.m_ownedItems.Remove(a_nonConsumableItem.ID);
		// Removing the ID from the equipped list too keeps equipped items a subset of owned ones.
		if (nonConsumableData.m_equipedItems.Contains(a_nonConsumableItem.ID))
		{
			nonConsumableData.m_equipedItems.Remove(a_nonConsumableItem.ID);
		}
	}

	// Consumables
	
	public void AddConsumableItemAsCurrency(GCConsumableGameItem a_item, int a_quantity = 1)
	{
		UserSoftCurrencyData currencyData = this.GetUserCurrencyDataForConsumable(a_item);
		// Adds the item's Value per unit: Value 10 and quantity 3 add 30.
		currencyData.m_quantity += (a_item.Value * a_quantity);
	}

	// Get Item Quantity

	public int GetItemQuantity<T>() where T : GCConsumableGameItem
	{
		UserSoftCurrencyData currencyData = this.GetUserCurrencyDataForConsumable<T>();
		return currencyData.m_quantity;
	}

	public int GetItemQuantity(Type a_itemType)
	{
		// IsSubclassOf is false for GCConsumableGameItem itself, so the base type also yields 0.
		if (!a_itemType.IsSubclassOf(typeof(GCConsumableGameItem)))
		{
			Debug.LogWarning("GetItemQuantity() called on NonComsumable item type!");
			return 0;
		}

		UserSoftCurrencyData currencyData = this.GetUserCurrencyDataForConsumable(a_itemType);
		return currencyData.m_quantity;
	}

	public int GetItemQuantity(GCConsumableGameItem a_item)
	{
		UserSoftCurrencyData currencyData = this.GetUserCurrencyDataForConsumable(a_item);
		return currencyData.m_quantity;
	}

	// Spend Currency

	public bool SpendNumberOfItem<T>(int a_amountToSpend) where T : GCConsumableGameItem
	{
		UserSoftCurrencyData currencyData = this.GetUserCurrencyDataForConsumable<T>();
		// The balance changes only when it covers the amount: with 50 held, spending 60 returns
		// false and keeps 50.
		if (currencyData.m_quantity >= a_amountToSpend)
		{
			currencyData.m_quantity -= a_amountToSpend;
			return true;
		}
		return false;
	}

	//----------------------------------------------------------------------------------------

	// Retrieval

	private UserItemData GetUserItemDataForNonConsumable(GCNonConsumableGameItem a_nonConsumableItem)
	{
		// Items are grouped by their ItemType string.
		return GetUserItemDataForNonConsumable(a_nonConsumableItem.ItemType);
	}

	private UserItemData GetUserItemDataForNonConsumable<T>() where T : GCNonConsumableGameItem
	{
		// ToString gives the namespace-qualified name, so ItemType strings must match that form
		// for both paths to reach the same entry.
		return GetUserItemDataForNonConsumable(typeof(T).ToString());
	}

	private UserItemData GetUserItemDataForNonConsumable(string a_itemType)
	{
		UserItemData nonConsumableData;
		if (m_userItemDataLookup.ContainsKey(a_itemType))
		{
			nonConsumableData = m_userItemDataLookup[a_itemType];
		}
		else
		{
			// If is doesn't exist yet, create it
			nonConsumableData = new UserItemData
			{
				m_itemType = a_itemType,
			};
			// Registering in both list and lookup makes the new entry saved and found by later
			// calls.
			m_userItemData.Add(nonConsumableData);
			m_userItemDataLookup.Add(a_itemType, nonConsumableData);
		}
		return nonConsumableData;
	}

	private UserSoftCurrencyData GetUserCurrencyDataForConsumable(GCConsumableGameItem a_consumableItem)
	{
		// Resolving ItemType to a Type sends the key through the same ToString path as the generic
		// overload.
		return GetUserCurrencyDataForConsumable(Type.GetType(a_consumableItem.ItemType));
	}

	private UserSoftCurrencyData GetUserCurrencyDataForConsumable<T>() where T : GCConsumableGameItem
	{
		return GetUserCurrencyDataForConsumable(typeof(T));
	}

	private UserSoftCurrencyData GetUserCurrencyDataForConsumable(Type a_itemType)
	{
		UserSoftCurrencyData currencyData;
		string itemTypeAsString = a_itemType.ToString();
		if (m_userCurrencyDataLookup.ContainsKey(itemTypeAsString))
		{
			currencyData = m_userCurrencyDataLookup[itemTypeAsString];
		}
		else
		{
			// If is doesn't exist yet, create it
			currencyData = new UserSoftCurrencyData
			{
				m_currencyName = itemTypeAsString,
				m_quantity = 0
			};
			// A currency seen for the first time starts at 0.
			m_userCurrencyData.Add(currencyData);
			m_userCurrencyDataLookup.Add(itemTypeAsString, currencyData);
		}
		return currencyData;
	}

	/// <summary>
	/// Checks if the user has enough of the given soft currency to buy the given count of the given item, and spends it if so
	/// </summary>
	/// <param name="a_item">Item to attempt to buy</param>
	/// <param name="a_quantity">Amount of items to buy</param>
	public bool TryToPurchaseItemWithSoftCurrency(GCGameItemBase a_item, int a_quantity = 1)
	{
		if (a_item.CurrencyType != GameItemsConfig.CurrencyType.SOFT_CURRENCY)
		{
			Debug.LogWarning("TryToPurchaseItemWithSoftCurrency() : Tried to purchase an item of currency type '" + a_item.CurrencyType + "' with soft currency");
			return false;
		}

		// Unlike the helpers, this creates no entry, so an unknown currency simply yields false.
		if (m_userCurrencyDataLookup.ContainsKey(a_item.SoftCurrencyType))
		{
			UserItemsData.UserSoftCurrencyData currencyData = m_userCurrencyDataLookup[a_item.SoftCurrencyType];

			// Cost is per unit times quantity: cost 25 for 2 needs 50, and at 49 nothing is
			// deducted.
			if (currencyData.m_quantity >= (a_item.SoftCurrencyCost * a_quantity))
			{
				currencyData.m_quantity -= (a_item.SoftCurrencyCost * a_quantity);
				return true;
			}
		}

		return false;
	}
}
