using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One catalogue item. Sprites are not held by the catalogue data, so items show a blank
/// placeholder.
/// </summary>
[Serializable]
public abstract class GCGameItemBase
{
	[Serializable]
	public class BundledItemData
	{
		[SerializeField]
		private string m_itemID;

		public BundledItemData(string a_itemID)
		{
			m_itemID = a_itemID;
		}

		public string ItemID { get { return m_itemID; } }
	}

	private static Sprite s_placeholderSprite;

	[SerializeField]
	protected string m_id;
	[SerializeField]
	protected string m_name;
	[SerializeField]
	protected string m_editorName;
	[SerializeField]
	protected string m_itemType;
	[SerializeField]
	protected GameItemsConfig.CurrencyType m_currencyType;
	[SerializeField]
	protected string m_softCurrencyType;
	[SerializeField]
	protected int m_softCurrencyCost;
	[SerializeField]
	protected string m_iapProductID;
	[SerializeField]
	protected List<BundledItemData> m_bundledItemsData = new List<BundledItemData>();

	public string ID { get { return m_id; } }
	public string Name { get { return m_name; } }
	public string EditorName { get { return m_editorName; } }
	// The full type name, the key the user's item data is stored under.
	public string ItemType { get { return m_itemType; } }
	public GameItemsConfig.CurrencyType CurrencyType { get { return m_currencyType; } }
	// The full type name of the consumable spent on this item.
	public string SoftCurrencyType { get { return m_softCurrencyType; } }
	public int SoftCurrencyCost { get { return m_softCurrencyCost; } }
	public string IAPProductID { get { return m_iapProductID; } }
	public List<BundledItemData> BundleItemsData { get { return m_bundledItemsData; } }
	public Sprite UISprite { get { return PlaceholderSprite; } }

	public virtual string EditorItemTypeName { get { return GetType().Name; } }

	protected static Sprite PlaceholderSprite
	{
		get
		{
			if (s_placeholderSprite == null)
			{
				s_placeholderSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			}
			return s_placeholderSprite;
		}
	}
}
