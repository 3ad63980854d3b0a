/*
 * Keeps the game's item definitions in separate lists, one per concrete item type, and gives
 * callers one type-keyed way to read or replace any of those lists. ItemTypes is the registry of
 * accepted types, and both accessors check it before they do anything. GetItemsData finds the list
 * whose element type equals the requested Type and copies its entries into a new list of
 * GCGameItemBase. SetItemsData does the reverse: it casts each incoming entry back to the concrete
 * type and swaps in a new list. There is no shared state besides the fields, and calls can come in
 * any order.
 */
using IxvoVia.PlayerRewards;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable lets Unity serialize instances of this class as data, so the private lists below
/// persist through the SerializeField attributes rather than through public access.
/// </summary>
[Serializable]
public class GameItemData
{
	/// <summary>
	/// Each field holds items of exactly one concrete type and is read and written only through
	/// GetItemsData and SetItemsData. A field can be null when nothing was ever assigned;
	/// GetItemsData treats that as an empty list, and SetItemsData always replaces it with a new
	/// list.
	/// </summary>
	[SerializeField]
	private List<MarketingRewardItem> m_MarketingRewardItem;
	[SerializeField]
	private List<ButterflyItem> m_ButterflyItem;
	[SerializeField]
	private List<CatDailyOfferItem> m_CatDailyOfferItem;
	[SerializeField]
	private List<CatGardenPanelRewardItem> m_CatGardenPanelRewardItem;
	[SerializeField]
	private List<CatNipModeItem> m_CatNipModeItem;
	[SerializeField]
	private List<CharacterSkinItem> m_CharacterSkinItem;
	[SerializeField]
	private List<CharacterTrailItem> m_CharacterTrailItem;
	[SerializeField]
	private List<CommonCatTreatItem> m_CommonCatTreatItem;
	[SerializeField]
	private List<DebugMenuTestItem> m_DebugMenuTestItem;
	[SerializeField]
	private List<DoubledGameItem> m_DoubledGameItem;
	[SerializeField]
	private List<ForcedLootTableItemDrop> m_ForcedLootTableItemDrop;
	[SerializeField]
	private List<GatchaRollItem> m_GatchaRollItem;
	[SerializeField]
	private List<HeadStartItem> m_HeadStartItem;
	[SerializeField]
	private List<LegendaryCatTreatItem> m_LegendaryCatTreatItem;
	[SerializeField]
	private List<LivesItem> m_LivesItem;
	[SerializeField]
	private List<MissionSetOrderedRewardItem> m_MissionSetOrderedRewardItem;
	[SerializeField]
	private List<MissionSetRandomPoolRewardItem> m_MissionSetRandomPoolRewardItem;
	[SerializeField]
	private List<MissionSkipItem> m_MissionSkipItem;
	[SerializeField]
	private List<MultiplierIncreaseItem> m_MultiplierIncreaseItem;
	[SerializeField]
	private List<PromotionalPackItem> m_PromotionalPackItem;
	[SerializeField]
	private List<PromotionalPackOneShotItem> m_PromotionalPackOneShotItem;
	[SerializeField]
	private List<RareCatTreatItem> m_RareCatTreatItem;
	[SerializeField]
	private List<ScoreMilestoneRewardItem> m_ScoreMilestoneRewardItem;
	[SerializeField]
	private List<StoreIAPRequestItem> m_StoreIAPRequestItem;
	[SerializeField]
	private List<UnlockableGameItem> m_UnlockableGameItem;
	[SerializeField]
	private List<UpgradeItemCatnipDuration> m_UpgradeItemCatnipDuration;
	[SerializeField]
	private List<UpgradeItemCatnipMultiplier> m_UpgradeItemCatnipMultiplier;
	[SerializeField]
	private List<UpgradeItemHeadStart> m_UpgradeItemHeadStart;
	[SerializeField]
	private List<UpgradeItemHedgehogEncounter> m_UpgradeItemHedgehogEncounter;
	[SerializeField]
	private List<UpgradeItemMiceEncounter> m_UpgradeItemMiceEncounter;
	[SerializeField]
	private List<UpgradeItemOscarEncounter> m_UpgradeItemOscarEncounter;
	[SerializeField]
	private List<UpgradeItemRoystenEncounter> m_UpgradeItemRoystenEncounter;
	[SerializeField]
	private List<UpgradeItemScoreMultiplier> m_UpgradeItemScoreMultiplier;
	/// <summary>
	/// This field is the last of the 34 lists, and its type is also last in ItemTypes and in both
	/// accessor chains. Adding an item type takes four matching edits: a field here, an ItemTypes
	/// entry, a GetItemsData branch and a SetItemsData branch.
	/// </summary>
	[SerializeField]
	private List<GCNonConsumableGameItem> m_GCNonConsumableGameItem;
	
	/// <summary>
	/// Every read builds and returns a new list of 34 types, so a caller that adds or removes
	/// entries cannot change what later callers see. Each accessor calls this once per call, so
	/// each call also pays for one allocation and a linear Contains scan.
	/// </summary>
	public List<Type> ItemTypes
	{
		get
		{
			// The order here matches the field declarations and the branch order of both
			// accessors. A caller that loops over this list and calls GetItemsData for each entry
			// gets every stored item, grouped by type in this order.
			return new List<Type>
			{
				typeof(MarketingRewardItem),
				typeof(ButterflyItem),
				typeof(CatDailyOfferItem),
				typeof(CatGardenPanelRewardItem),
				typeof(CatNipModeItem),
				typeof(CharacterSkinItem),
				typeof(CharacterTrailItem),
				typeof(CommonCatTreatItem),
				typeof(DebugMenuTestItem),
				typeof(DoubledGameItem),
				typeof(ForcedLootTableItemDrop),
				typeof(GatchaRollItem),
				typeof(HeadStartItem),
				typeof(LegendaryCatTreatItem),
				typeof(LivesItem),
				typeof(MissionSetOrderedRewardItem),
				typeof(MissionSetRandomPoolRewardItem),
				typeof(MissionSkipItem),
				typeof(MultiplierIncreaseItem),
				typeof(PromotionalPackItem),
				typeof(PromotionalPackOneShotItem),
				typeof(RareCatTreatItem),
				typeof(ScoreMilestoneRewardItem),
				typeof(StoreIAPRequestItem),
				typeof(UnlockableGameItem),
				typeof(UpgradeItemCatnipDuration),
				typeof(UpgradeItemCatnipMultiplier),
				typeof(UpgradeItemHeadStart),
				typeof(UpgradeItemHedgehogEncounter),
				typeof(UpgradeItemMiceEncounter),
				typeof(UpgradeItemOscarEncounter),
				typeof(UpgradeItemRoystenEncounter),
				typeof(UpgradeItemScoreMultiplier),
				typeof(GCNonConsumableGameItem)
			};
		}
	}
	
	/// <summary>
	/// Looks up the list for a_itemType and returns its items upcast to GCGameItemBase. The caller
	/// gets a new list and never the stored one, so adding or removing entries in the result leaves
	/// this object's fields unchanged.
	/// </summary>
	public List<GCGameItemBase> GetItemsData(Type a_itemType)
	{
		// The result is created before the guard, so every path returns a non-null list, including
		// an unknown type, a null field and an empty field.
		var result = new List<GCGameItemBase>();
		// The match uses exact Type equality, so a subclass of a listed type fails here and gets
		// the warning. A null a_itemType also fails, because Contains finds no null entry.
		if (!ItemTypes.Contains(a_itemType))
		{
			// When a_itemType is null the string concatenation puts an empty name between the
			// quotes and does not throw.
			Debug.LogWarning("GetItemsData() '" + a_itemType + "' isn't known item data type.");
			// An unknown type gives the same empty list as a known type with no items; only the
			// logged warning tells them apart.
			return result;
		}
		// Get Items Data for type MarketingRewardItem.
		if (a_itemType == typeof(MarketingRewardItem))
		{
			// A null field counts as "no items": the branch adds nothing and logs nothing, and the
			// shared empty result is returned.
			if (m_MarketingRewardItem != null)
			{
				// Items are copied in index order, so a field holding [a, b, c] yields a result
				// holding [a, b, c] in that order.
				for (int i = 0; i < m_MarketingRewardItem.Count; i++)
				{
					// No cast is written here because each element type converts to GCGameItemBase
					// implicitly; the reverse conversion in SetItemsData needs an explicit cast.
					result.Add(m_MarketingRewardItem[i]);
				}
			}
		}
		// Get Items Data for type ButterflyItem.
		else if (a_itemType == typeof(ButterflyItem))
		{
			// This branch runs only when the type is exactly ButterflyItem; the else-if chain
			// stops at the first equal type, so exactly one field is read for any known type.
			if (m_ButterflyItem != null)
			{
				for (int i = 0; i < m_ButterflyItem.Count; i++)
				{
					result.Add(m_ButterflyItem[i]);
				}
			}
		}
		// Get Items Data for type CatDailyOfferItem.
		else if (a_itemType == typeof(CatDailyOfferItem))
		{
			if (m_CatDailyOfferItem != null)
			{
				for (int i = 0; i < m_CatDailyOfferItem.Count; i++)
				{
					result.Add(m_CatDailyOfferItem[i]);
				}
			}
		}
		// Get Items Data for type CatGardenPanelRewardItem.
		else if (a_itemType == typeof(CatGardenPanelRewardItem))
		{
			if (m_CatGardenPanelRewardItem != null)
			{
				for (int i = 0; i < m_CatGardenPanelRewardItem.Count; i++)
				{
					result.Add(m_CatGardenPanelRewardItem[i]);
				}
			}
		}
		// Get Items Data for type CatNipModeItem.
		else if (a_itemType == typeof(CatNipModeItem))
		{
			if (m_CatNipModeItem != null)
			{
				for (int i = 0; i < m_CatNipModeItem.Count; i++)
				{
					result.Add(m_CatNipModeItem[i]);
				}
			}
		}
		// Get Items Data for type CharacterSkinItem.
		else if (a_itemType == typeof(CharacterSkinItem))
		{
			if (m_CharacterSkinItem != null)
			{
				for (int i = 0; i < m_CharacterSkinItem.Count; i++)
				{
					result.Add(m_CharacterSkinItem[i]);
				}
			}
		}
		// Get Items Data for type CharacterTrailItem.
		else if (a_itemType == typeof(CharacterTrailItem))
		{
			if (m_CharacterTrailItem != null)
			{
				for (int i = 0; i < m_CharacterTrailItem.Count; i++)
				{
					result.Add(m_CharacterTrailItem[i]);
				}
			}
		}
		// Get Items Data for type CommonCatTreatItem.
		else if (a_itemType == typeof(CommonCatTreatItem))
		{
			if (m_CommonCatTreatItem != null)
			{
				for (int i = 0; i < m_CommonCatTreatItem.Count; i++)
				{
					result.Add(m_CommonCatTreatItem[i]);
				}
			}
		}
		// Get Items Data for type DebugMenuTestItem.
		else if (a_itemType == typeof(DebugMenuTestItem))
		{
			if (m_DebugMenuTestItem != null)
			{
				for (int i = 0; i < m_DebugMenuTestItem.Count; i++)
				{
					result.Add(m_DebugMenuTestItem[i]);
				}
			}
		}
		// Get Items Data for type DoubledGameItem.
		else if (a_itemType == typeof(DoubledGameItem))
		{
			if (m_DoubledGameItem != null)
			{
				for (int i = 0; i < m_DoubledGameItem.Count; i++)
				{
					result.Add(m_DoubledGameItem[i]);
				}
			}
		}
		// Get Items Data for type ForcedLootTableItemDrop.
		else if (a_itemType == typeof(ForcedLootTableItemDrop))
		{
			if (m_ForcedLootTableItemDrop != null)
			{
				for (int i = 0; i < m_ForcedLootTableItemDrop.Count; i++)
				{
					result.Add(m_ForcedLootTableItemDrop[i]);
				}
			}
		}
		// Get Items Data for type GatchaRollItem.
		else if (a_itemType == typeof(GatchaRollItem))
		{
			// The else-if chain tests types in declaration order, so this branch is reached only
			// after the eleven comparisons above it have failed.
			if (m_GatchaRollItem != null)
			{
				for (int i = 0; i < m_GatchaRollItem.Count; i++)
				{
					result.Add(m_GatchaRollItem[i]);
				}
			}
		}
		// Get Items Data for type HeadStartItem.
		else if (a_itemType == typeof(HeadStartItem))
		{
			if (m_HeadStartItem != null)
			{
				for (int i = 0; i < m_HeadStartItem.Count; i++)
				{
					result.Add(m_HeadStartItem[i]);
				}
			}
		}
		// Get Items Data for type LegendaryCatTreatItem.
		else if (a_itemType == typeof(LegendaryCatTreatItem))
		{
			if (m_LegendaryCatTreatItem != null)
			{
				for (int i = 0; i < m_LegendaryCatTreatItem.Count; i++)
				{
					result.Add(m_LegendaryCatTreatItem[i]);
				}
			}
		}
		// Get Items Data for type LivesItem.
		else if (a_itemType == typeof(LivesItem))
		{
			if (m_LivesItem != null)
			{
				for (int i = 0; i < m_LivesItem.Count; i++)
				{
					result.Add(m_LivesItem[i]);
				}
			}
		}
		// Get Items Data for type MissionSetOrderedRewardItem.
		else if (a_itemType == typeof(MissionSetOrderedRewardItem))
		{
			if (m_MissionSetOrderedRewardItem != null)
			{
				for (int i = 0; i < m_MissionSetOrderedRewardItem.Count; i++)
				{
					result.Add(m_MissionSetOrderedRewardItem[i]);
				}
			}
		}
		// Get Items Data for type MissionSetRandomPoolRewardItem.
		else if (a_itemType == typeof(MissionSetRandomPoolRewardItem))
		{
			if (m_MissionSetRandomPoolRewardItem != null)
			{
				for (int i = 0; i < m_MissionSetRandomPoolRewardItem.Count; i++)
				{
					result.Add(m_MissionSetRandomPoolRewardItem[i]);
				}
			}
		}
		// Get Items Data for type MissionSkipItem.
		else if (a_itemType == typeof(MissionSkipItem))
		{
			if (m_MissionSkipItem != null)
			{
				for (int i = 0; i < m_MissionSkipItem.Count; i++)
				{
					result.Add(m_MissionSkipItem[i]);
				}
			}
		}
		// Get Items Data for type MultiplierIncreaseItem.
		else if (a_itemType == typeof(MultiplierIncreaseItem))
		{
			if (m_MultiplierIncreaseItem != null)
			{
				for (int i = 0; i < m_MultiplierIncreaseItem.Count; i++)
				{
					result.Add(m_MultiplierIncreaseItem[i]);
				}
			}
		}
		// Get Items Data for type PromotionalPackItem.
		else if (a_itemType == typeof(PromotionalPackItem))
		{
			// PromotionalPackItem and PromotionalPackOneShotItem have separate fields and
			// branches, so asking for one never returns items stored under the other.
			if (m_PromotionalPackItem != null)
			{
				for (int i = 0; i < m_PromotionalPackItem.Count; i++)
				{
					result.Add(m_PromotionalPackItem[i]);
				}
			}
		}
		// Get Items Data for type PromotionalPackOneShotItem.
		else if (a_itemType == typeof(PromotionalPackOneShotItem))
		{
			if (m_PromotionalPackOneShotItem != null)
			{
				for (int i = 0; i < m_PromotionalPackOneShotItem.Count; i++)
				{
					result.Add(m_PromotionalPackOneShotItem[i]);
				}
			}
		}
		// Get Items Data for type RareCatTreatItem.
		else if (a_itemType == typeof(RareCatTreatItem))
		{
			if (m_RareCatTreatItem != null)
			{
				for (int i = 0; i < m_RareCatTreatItem.Count; i++)
				{
					result.Add(m_RareCatTreatItem[i]);
				}
			}
		}
		// Get Items Data for type ScoreMilestoneRewardItem.
		else if (a_itemType == typeof(ScoreMilestoneRewardItem))
		{
			if (m_ScoreMilestoneRewardItem != null)
			{
				for (int i = 0; i < m_ScoreMilestoneRewardItem.Count; i++)
				{
					result.Add(m_ScoreMilestoneRewardItem[i]);
				}
			}
		}
		// Get Items Data for type StoreIAPRequestItem.
		else if (a_itemType == typeof(StoreIAPRequestItem))
		{
			if (m_StoreIAPRequestItem != null)
			{
				for (int i = 0; i < m_StoreIAPRequestItem.Count; i++)
				{
					result.Add(m_StoreIAPRequestItem[i]);
				}
			}
		}
		// Get Items Data for type UnlockableGameItem.
		else if (a_itemType == typeof(UnlockableGameItem))
		{
			if (m_UnlockableGameItem != null)
			{
				for (int i = 0; i < m_UnlockableGameItem.Count; i++)
				{
					result.Add(m_UnlockableGameItem[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemCatnipDuration.
		else if (a_itemType == typeof(UpgradeItemCatnipDuration))
		{
			// The upgrade-item types from here down each keep their own list, so reading one
			// upgrade kind never mixes in another kind's entries.
			if (m_UpgradeItemCatnipDuration != null)
			{
				for (int i = 0; i < m_UpgradeItemCatnipDuration.Count; i++)
				{
					result.Add(m_UpgradeItemCatnipDuration[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemCatnipMultiplier.
		else if (a_itemType == typeof(UpgradeItemCatnipMultiplier))
		{
			if (m_UpgradeItemCatnipMultiplier != null)
			{
				for (int i = 0; i < m_UpgradeItemCatnipMultiplier.Count; i++)
				{
					result.Add(m_UpgradeItemCatnipMultiplier[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemHeadStart.
		else if (a_itemType == typeof(UpgradeItemHeadStart))
		{
			if (m_UpgradeItemHeadStart != null)
			{
				for (int i = 0; i < m_UpgradeItemHeadStart.Count; i++)
				{
					result.Add(m_UpgradeItemHeadStart[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemHedgehogEncounter.
		else if (a_itemType == typeof(UpgradeItemHedgehogEncounter))
		{
			if (m_UpgradeItemHedgehogEncounter != null)
			{
				for (int i = 0; i < m_UpgradeItemHedgehogEncounter.Count; i++)
				{
					result.Add(m_UpgradeItemHedgehogEncounter[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemMiceEncounter.
		else if (a_itemType == typeof(UpgradeItemMiceEncounter))
		{
			if (m_UpgradeItemMiceEncounter != null)
			{
				for (int i = 0; i < m_UpgradeItemMiceEncounter.Count; i++)
				{
					result.Add(m_UpgradeItemMiceEncounter[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemOscarEncounter.
		else if (a_itemType == typeof(UpgradeItemOscarEncounter))
		{
			if (m_UpgradeItemOscarEncounter != null)
			{
				for (int i = 0; i < m_UpgradeItemOscarEncounter.Count; i++)
				{
					result.Add(m_UpgradeItemOscarEncounter[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemRoystenEncounter.
		else if (a_itemType == typeof(UpgradeItemRoystenEncounter))
		{
			if (m_UpgradeItemRoystenEncounter != null)
			{
				for (int i = 0; i < m_UpgradeItemRoystenEncounter.Count; i++)
				{
					result.Add(m_UpgradeItemRoystenEncounter[i]);
				}
			}
		}
		// Get Items Data for type UpgradeItemScoreMultiplier.
		else if (a_itemType == typeof(UpgradeItemScoreMultiplier))
		{
			if (m_UpgradeItemScoreMultiplier != null)
			{
				for (int i = 0; i < m_UpgradeItemScoreMultiplier.Count; i++)
				{
					result.Add(m_UpgradeItemScoreMultiplier[i]);
				}
			}
		}
		// Get Items Data for type GCNonConsumableGameItem.
		else if (a_itemType == typeof(GCNonConsumableGameItem))
		{
			// This last branch is reached only after the Contains scan and 33 failed equality
			// checks.
			if (m_GCNonConsumableGameItem != null)
			{
				for (int i = 0; i < m_GCNonConsumableGameItem.Count; i++)
				{
					result.Add(m_GCNonConsumableGameItem[i]);
				}
			}
		}
		
		// If ItemTypes ever listed a type that had no branch above, the guard would let it
		// through, and the caller would get an empty list with no warning.
		return result;
	}
	
	/// <summary>
	/// Replaces the stored list for a_itemType with the items in a_items, each cast to that
	/// concrete type. Passing the result of GetItemsData for the same type back in restores an
	/// equivalent list, for example setting [x, y] for LivesItem and then reading LivesItem gives
	/// [x, y].
	/// </summary>
	public void SetItemsData(Type a_itemType, List<GCGameItemBase> a_items)
	{
		// The same exact-equality guard as GetItemsData. For an unknown or null type it returns
		// before a_items is read, so a null a_items does not throw on that path.
		if (!ItemTypes.Contains(a_itemType))
		{
			// Unlike GetItemsData there is nothing to return, so this warning is the only sign
			// that the call changed nothing.
			Debug.LogWarning("SetItemsData() '" + a_itemType + "' isn't known item data type.");
			return;
		}
		// Set Items Data for type MarketingRewardItem.
		if (a_itemType == typeof(MarketingRewardItem))
		{
			// The field is replaced before the loop runs, so earlier contents are dropped rather
			// than appended to. The caller's list is not stored, so later changes to a_items do
			// not reach this object.
			m_MarketingRewardItem = new List<MarketingRewardItem>();
			// A null a_items throws here, after the field has already been set to the new empty
			// list. An empty a_items leaves the field as an empty list, not null.
			for (int i = 0; i < a_items.Count; i++)
			{
				// The explicit cast throws InvalidCastException when an element has a different
				// type. The field then keeps only the elements cast before the failure, and its
				// earlier contents are already gone.
				m_MarketingRewardItem.Add((MarketingRewardItem)a_items[i]);
			}
		}
		// Set Items Data for type ButterflyItem.
		else if (a_itemType == typeof(ButterflyItem))
		{
			// Only this type's field is touched; every other list keeps its current contents
			// whatever a_items holds.
			m_ButterflyItem = new List<ButterflyItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_ButterflyItem.Add((ButterflyItem)a_items[i]);
			}
		}
		// Set Items Data for type CatDailyOfferItem.
		else if (a_itemType == typeof(CatDailyOfferItem))
		{
			m_CatDailyOfferItem = new List<CatDailyOfferItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_CatDailyOfferItem.Add((CatDailyOfferItem)a_items[i]);
			}
		}
		// Set Items Data for type CatGardenPanelRewardItem.
		else if (a_itemType == typeof(CatGardenPanelRewardItem))
		{
			m_CatGardenPanelRewardItem = new List<CatGardenPanelRewardItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_CatGardenPanelRewardItem.Add((CatGardenPanelRewardItem)a_items[i]);
			}
		}
		// Set Items Data for type CatNipModeItem.
		else if (a_itemType == typeof(CatNipModeItem))
		{
			m_CatNipModeItem = new List<CatNipModeItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_CatNipModeItem.Add((CatNipModeItem)a_items[i]);
			}
		}
		// Set Items Data for type CharacterSkinItem.
		else if (a_itemType == typeof(CharacterSkinItem))
		{
			m_CharacterSkinItem = new List<CharacterSkinItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_CharacterSkinItem.Add((CharacterSkinItem)a_items[i]);
			}
		}
		// Set Items Data for type CharacterTrailItem.
		else if (a_itemType == typeof(CharacterTrailItem))
		{
			m_CharacterTrailItem = new List<CharacterTrailItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_CharacterTrailItem.Add((CharacterTrailItem)a_items[i]);
			}
		}
		// Set Items Data for type CommonCatTreatItem.
		else if (a_itemType == typeof(CommonCatTreatItem))
		{
			m_CommonCatTreatItem = new List<CommonCatTreatItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_CommonCatTreatItem.Add((CommonCatTreatItem)a_items[i]);
			}
		}
		// Set Items Data for type DebugMenuTestItem.
		else if (a_itemType == typeof(DebugMenuTestItem))
		{
			m_DebugMenuTestItem = new List<DebugMenuTestItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_DebugMenuTestItem.Add((DebugMenuTestItem)a_items[i]);
			}
		}
		// Set Items Data for type DoubledGameItem.
		else if (a_itemType == typeof(DoubledGameItem))
		{
			m_DoubledGameItem = new List<DoubledGameItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_DoubledGameItem.Add((DoubledGameItem)a_items[i]);
			}
		}
		// Set Items Data for type ForcedLootTableItemDrop.
		else if (a_itemType == typeof(ForcedLootTableItemDrop))
		{
			m_ForcedLootTableItemDrop = new List<ForcedLootTableItemDrop>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_ForcedLootTableItemDrop.Add((ForcedLootTableItemDrop)a_items[i]);
			}
		}
		// Set Items Data for type GatchaRollItem.
		else if (a_itemType == typeof(GatchaRollItem))
		{
			// Items in a_items are kept in the same order, so index i of the input becomes index i
			// of the stored list.
			m_GatchaRollItem = new List<GatchaRollItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_GatchaRollItem.Add((GatchaRollItem)a_items[i]);
			}
		}
		// Set Items Data for type HeadStartItem.
		else if (a_itemType == typeof(HeadStartItem))
		{
			m_HeadStartItem = new List<HeadStartItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_HeadStartItem.Add((HeadStartItem)a_items[i]);
			}
		}
		// Set Items Data for type LegendaryCatTreatItem.
		else if (a_itemType == typeof(LegendaryCatTreatItem))
		{
			m_LegendaryCatTreatItem = new List<LegendaryCatTreatItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_LegendaryCatTreatItem.Add((LegendaryCatTreatItem)a_items[i]);
			}
		}
		// Set Items Data for type LivesItem.
		else if (a_itemType == typeof(LivesItem))
		{
			m_LivesItem = new List<LivesItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_LivesItem.Add((LivesItem)a_items[i]);
			}
		}
		// Set Items Data for type MissionSetOrderedRewardItem.
		else if (a_itemType == typeof(MissionSetOrderedRewardItem))
		{
			m_MissionSetOrderedRewardItem = new List<MissionSetOrderedRewardItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_MissionSetOrderedRewardItem.Add((MissionSetOrderedRewardItem)a_items[i]);
			}
		}
		// Set Items Data for type MissionSetRandomPoolRewardItem.
		else if (a_itemType == typeof(MissionSetRandomPoolRewardItem))
		{
			m_MissionSetRandomPoolRewardItem = new List<MissionSetRandomPoolRewardItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_MissionSetRandomPoolRewardItem.Add((MissionSetRandomPoolRewardItem)a_items[i]);
			}
		}
		// Set Items Data for type MissionSkipItem.
		else if (a_itemType == typeof(MissionSkipItem))
		{
			m_MissionSkipItem = new List<MissionSkipItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_MissionSkipItem.Add((MissionSkipItem)a_items[i]);
			}
		}
		// Set Items Data for type MultiplierIncreaseItem.
		else if (a_itemType == typeof(MultiplierIncreaseItem))
		{
			m_MultiplierIncreaseItem = new List<MultiplierIncreaseItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_MultiplierIncreaseItem.Add((MultiplierIncreaseItem)a_items[i]);
			}
		}
		// Set Items Data for type PromotionalPackItem.
		else if (a_itemType == typeof(PromotionalPackItem))
		{
			m_PromotionalPackItem = new List<PromotionalPackItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_PromotionalPackItem.Add((PromotionalPackItem)a_items[i]);
			}
		}
		// Set Items Data for type PromotionalPackOneShotItem.
		else if (a_itemType == typeof(PromotionalPackOneShotItem))
		{
			// The cast here requires PromotionalPackOneShotItem itself or a subclass of it, so a
			// plain PromotionalPackItem in a_items makes the cast throw.
			m_PromotionalPackOneShotItem = new List<PromotionalPackOneShotItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_PromotionalPackOneShotItem.Add((PromotionalPackOneShotItem)a_items[i]);
			}
		}
		// Set Items Data for type RareCatTreatItem.
		else if (a_itemType == typeof(RareCatTreatItem))
		{
			m_RareCatTreatItem = new List<RareCatTreatItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_RareCatTreatItem.Add((RareCatTreatItem)a_items[i]);
			}
		}
		// Set Items Data for type ScoreMilestoneRewardItem.
		else if (a_itemType == typeof(ScoreMilestoneRewardItem))
		{
			m_ScoreMilestoneRewardItem = new List<ScoreMilestoneRewardItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_ScoreMilestoneRewardItem.Add((ScoreMilestoneRewardItem)a_items[i]);
			}
		}
		// Set Items Data for type StoreIAPRequestItem.
		else if (a_itemType == typeof(StoreIAPRequestItem))
		{
			m_StoreIAPRequestItem = new List<StoreIAPRequestItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_StoreIAPRequestItem.Add((StoreIAPRequestItem)a_items[i]);
			}
		}
		// Set Items Data for type UnlockableGameItem.
		else if (a_itemType == typeof(UnlockableGameItem))
		{
			m_UnlockableGameItem = new List<UnlockableGameItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UnlockableGameItem.Add((UnlockableGameItem)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemCatnipDuration.
		else if (a_itemType == typeof(UpgradeItemCatnipDuration))
		{
			m_UpgradeItemCatnipDuration = new List<UpgradeItemCatnipDuration>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemCatnipDuration.Add((UpgradeItemCatnipDuration)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemCatnipMultiplier.
		else if (a_itemType == typeof(UpgradeItemCatnipMultiplier))
		{
			m_UpgradeItemCatnipMultiplier = new List<UpgradeItemCatnipMultiplier>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemCatnipMultiplier.Add((UpgradeItemCatnipMultiplier)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemHeadStart.
		else if (a_itemType == typeof(UpgradeItemHeadStart))
		{
			m_UpgradeItemHeadStart = new List<UpgradeItemHeadStart>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemHeadStart.Add((UpgradeItemHeadStart)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemHedgehogEncounter.
		else if (a_itemType == typeof(UpgradeItemHedgehogEncounter))
		{
			m_UpgradeItemHedgehogEncounter = new List<UpgradeItemHedgehogEncounter>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemHedgehogEncounter.Add((UpgradeItemHedgehogEncounter)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemMiceEncounter.
		else if (a_itemType == typeof(UpgradeItemMiceEncounter))
		{
			m_UpgradeItemMiceEncounter = new List<UpgradeItemMiceEncounter>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemMiceEncounter.Add((UpgradeItemMiceEncounter)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemOscarEncounter.
		else if (a_itemType == typeof(UpgradeItemOscarEncounter))
		{
			m_UpgradeItemOscarEncounter = new List<UpgradeItemOscarEncounter>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemOscarEncounter.Add((UpgradeItemOscarEncounter)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemRoystenEncounter.
		else if (a_itemType == typeof(UpgradeItemRoystenEncounter))
		{
			m_UpgradeItemRoystenEncounter = new List<UpgradeItemRoystenEncounter>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemRoystenEncounter.Add((UpgradeItemRoystenEncounter)a_items[i]);
			}
		}
		// Set Items Data for type UpgradeItemScoreMultiplier.
		else if (a_itemType == typeof(UpgradeItemScoreMultiplier))
		{
			m_UpgradeItemScoreMultiplier = new List<UpgradeItemScoreMultiplier>();
			for (int i = 0; i < a_items.Count; i++)
			{
				m_UpgradeItemScoreMultiplier.Add((UpgradeItemScoreMultiplier)a_items[i]);
			}
		}
		// Set Items Data for type GCNonConsumableGameItem.
		else if (a_itemType == typeof(GCNonConsumableGameItem))
		{
			// Last branch of the chain; for this type it builds the field from scratch just as
			// every branch above does for its own type.
			m_GCNonConsumableGameItem = new List<GCNonConsumableGameItem>();
			for (int i = 0; i < a_items.Count; i++)
			{
				// Once the loop finishes, GetItemsData for this type returns these same entries in
				// the same order.
				m_GCNonConsumableGameItem.Add((GCNonConsumableGameItem)a_items[i]);
			}
		}
	}
}
