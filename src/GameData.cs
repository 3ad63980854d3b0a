using System;
using PriraRen.ArgoConfig;

/// <summary>
/// The player's game state as one cloud record: profile, items, missions and analytics data.
/// </summary>
[Serializable]
public class GameData
{
    public UserProfileData m_userProfileData;
    public UserItemsData m_itemsData;
    public UserMissionsData m_missionsData;
    public AnalyticsHelperData m_analyticsHelperData;
}
