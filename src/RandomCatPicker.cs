using System.Collections.Generic;
using IxvoVia.CatManager;
using UnityEngine;

/// <summary>
/// Picks a cat skin the player does not own: first a tier that still has one, then a skin of it.
/// </summary>
public class RandomCatPicker
{
	public CatSkinType GetRandomAvailableCatSkinType()
	{
		List<CatSkinType> availableTypes = new List<CatSkinType>();
		for (CatSkinType skinType = CatSkinType.Common; skinType < CatSkinType.MaxRandomCatTypes; skinType++)
		{
			if (CatSkinManager.GetUnownedSkins(skinType).Count > 0)
			{
				availableTypes.Add(skinType);
			}
		}

		if (availableTypes.Count == 0)
		{
			return CatSkinType.MaxRandomCatTypes;
		}
		return availableTypes[Random.Range(0, availableTypes.Count)];
	}

	public CharacterSkinItem GetRandomCatOfSkinType(CatSkinType a_catSkinType)
	{
		List<CharacterSkinItem> skins = CatSkinManager.GetUnownedSkins(a_catSkinType);
		if (skins.Count == 0)
		{
			return null;
		}
		return skins[Random.Range(0, skins.Count)];
	}
}
