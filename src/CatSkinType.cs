/// <summary>
/// The tiers a daily cat deal is rolled from; MaxRandomCatTypes means no tier is left.
/// </summary>
public enum CatSkinType
{
	Common,
	Epic,
	Legendary,
	MaxRandomCatTypes
}
