using System.Collections.Generic;

namespace IxvoVia.CatManager
{
	/// <summary>
	/// Finds the catalogue's cat skins of a tier that the player does not own yet.
	/// </summary>
	public static class CatSkinManager
	{
		public static List<CharacterSkinItem> GetUnownedSkins(CatSkinType a_catSkinType)
		{
			GameItemsConfig gameItemsConfig = GameManager.Instance.GameItemConfig;
			List<CharacterSkinItem> skins = new List<CharacterSkinItem>();
			foreach (GCGameItemBase item in gameItemsConfig.GetItemsData(typeof(CharacterSkinItem)))
			{
				CharacterSkinItem skin = (CharacterSkinItem)item;
				if (skin.CatSkinType == a_catSkinType && !gameItemsConfig.GetData().DoesUserOwnItem(skin))
				{
					skins.Add(skin);
				}
			}
			return skins;
		}
	}
}
