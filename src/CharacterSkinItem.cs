using System;
using UnityEngine;

/// <summary>
/// A cat skin of one tier, with the text its deal shows.
/// </summary>
[Serializable]
public class CharacterSkinItem : GCNonConsumableGameItem
{
	[SerializeField]
	private string m_biography;
	[SerializeField]
	private CatSkinType m_catSkinType;

	public string Biography { get { return m_biography; } }
	public CatSkinType CatSkinType { get { return m_catSkinType; } }
	public Sprite PolaroidUISprite { get { return PlaceholderSprite; } }
}
