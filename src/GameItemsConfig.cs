using System;
using System.Collections.Generic;
using System.IO;
using PriraRen.Skeleton.Argo;
using PriraRen.Skeleton.Purchasing;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Serves the item catalogue and the player's items, and buys items with soft currency, with real
/// money through the store, or for free.
/// </summary>
public class GameItemsConfig
{
	public enum CurrencyType
	{
		FREE,
		SOFT_CURRENCY,
		REAL_MONEY
	}

	// The catalogue ItemsGameConfigHelper downloads is saved here; the shipped one is the fallback.
	private const string DOWNLOADED_CATALOGUE_FILE = "items.json";
	private const string SHIPPED_CATALOGUE_NAME = "items_v1";

	public event Action OnIAPProductDataReceived;

	private GameItemData m_gameItemData;
	private Dictionary<string, GCGameItemBase> m_itemsByID = new Dictionary<string, GCGameItemBase>();
	private StaticItemData m_staticItemData;
	private DataFactory<UserItemsData> m_userItemsDataFactory = new DataFactory<UserItemsData>("UserItemsData");
	private IAPManager m_iapManager = new IAPManager();

	public StaticItemData StaticItemData { get { return m_staticItemData; } }

	public GameItemsConfig(StaticItemData a_staticItemData)
	{
		m_staticItemData = a_staticItemData;
		m_gameItemData = JsonUtility.FromJson<GameItemData>(LoadCatalogueText());
		foreach (Type itemType in m_gameItemData.ItemTypes)
		{
			foreach (GCGameItemBase item in m_gameItemData.GetItemsData(itemType))
			{
				m_itemsByID[item.ID] = item;
			}
		}
		SetData(m_userItemsDataFactory.Data);
		InitialiseStore();
	}

	private string LoadCatalogueText()
	{
		string downloadedPath = Path.Combine(Application.persistentDataPath, DOWNLOADED_CATALOGUE_FILE);
		if (File.Exists(downloadedPath))
		{
			return File.ReadAllText(downloadedPath);
		}
		return Resources.Load<TextAsset>(SHIPPED_CATALOGUE_NAME).text;
	}

	private void InitialiseStore()
	{
		Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
		foreach (GCGameItemBase item in m_itemsByID.Values)
		{
			if (item.CurrencyType == CurrencyType.REAL_MONEY)
			{
				products[item.IAPProductID] = item is GCNonConsumableGameItem ? ProductType.NonConsumable : ProductType.Consumable;
			}
		}
		m_iapManager.Initialise(products, () =>
		{
			if (OnIAPProductDataReceived != null)
			{
				OnIAPProductDataReceived();
			}
		});
	}

	public GCGameItemBase GetItemData(string a_itemID)
	{
		GCGameItemBase item;
		if (a_itemID == null || !m_itemsByID.TryGetValue(a_itemID, out item))
		{
			Debug.LogWarning("GetItemData() : no item '" + a_itemID + "' in the catalogue");
			return null;
		}
		return item;
	}

	public T GetItem<T>(string a_itemID) where T : GCGameItemBase
	{
		return GetItemData(a_itemID) as T;
	}

	public List<GCGameItemBase> GetItemsData(Type a_itemType)
	{
		return m_gameItemData.GetItemsData(a_itemType);
	}

	public UserItemsData GetData()
	{
		return m_userItemsDataFactory.Data;
	}

	public void SetData(UserItemsData a_userItemsData)
	{
		m_userItemsDataFactory.Data = a_userItemsData;
		a_userItemsData.Init(m_staticItemData);
	}

	public void Save(bool a_notifyListeners)
	{
		m_userItemsDataFactory.Save(a_notifyListeners);
	}

	public string GetIAPProductPriceString(GCGameItemBase a_item)
	{
		return m_iapManager.GetPriceString(a_item.IAPProductID);
	}

	/// <summary>
	/// Calls back true once the item is paid for and given to the player. A store receipt is
	/// validated with Argo before the item is given.
	/// </summary>
	public void PurchaseItem(GCGameItemBase a_item, Action<bool> a_onComplete, int a_quantity = 1)
	{
		if (a_item.CurrencyType == CurrencyType.REAL_MONEY)
		{
			m_iapManager.Purchase(a_item.IAPProductID, (string a_receipt) =>
			{
				ArgoManager.Instance.ValidatePurchase(a_receipt, (string a_response) =>
				{
					GrantItem(a_item, 1);
					a_onComplete(true);
				}, a_response =>
				{
					Debug.LogWarning("PurchaseItem() : receipt for '" + a_item.ID + "' not validated");
					a_onComplete(false);
				});
			}, () => a_onComplete(false));
			return;
		}
		if (a_item.CurrencyType == CurrencyType.SOFT_CURRENCY && !GetData().TryToPurchaseItemWithSoftCurrency(a_item, a_quantity))
		{
			a_onComplete(false);
			return;
		}
		GrantItem(a_item, a_quantity);
		a_onComplete(true);
	}

	public void GrantItem(GCGameItemBase a_item, int a_quantity)
	{
		GiveItem(a_item, a_quantity);
		Save(true);
	}

	private void GiveItem(GCGameItemBase a_item, int a_quantity)
	{
		if (a_item is GCConsumableGameItem)
		{
			GetData().AddConsumableItemAsCurrency((GCConsumableGameItem)a_item, a_quantity);
		}
		else if (a_item is GCNonConsumableGameItem)
		{
			GetData().MarkItemAsOwned((GCNonConsumableGameItem)a_item);
		}

		for (int i = 0; i < a_quantity; i++)
		{
			foreach (GCGameItemBase.BundledItemData bundledItemData in a_item.BundleItemsData)
			{
				GCGameItemBase bundledItem = GetItemData(bundledItemData.ItemID);
				if (bundledItem != null)
				{
					GiveItem(bundledItem, 1);
				}
			}
		}
	}
}
