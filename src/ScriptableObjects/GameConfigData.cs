using System;

namespace ScriptableObjects
{
	/// <summary>
	/// The game's tuning data: a daily cat offer per tier, the free present, the daily quest and
	/// the items a new player starts with.
	/// </summary>
	[Serializable]
	public class GameConfigData
	{
		public DailyCommonCatPromoOffer m_commonCatDailyOffer;
		public DailyRareCatPromoOffer m_rareCatDailyOffer;
		public DailyLegendaryCatPromoOffer m_legendaryCatDailyOffer;
		public GCGameItemReference m_freePresentItem;
		public UserMissionsData.MissionData m_dailyQuestMission;
		public StaticItemData m_staticItemData;
	}
}
