using System;
using UnityEngine;

/// <summary>
/// Keeps the player's missions: one daily quest a day, made from the game config's quest.
/// </summary>
public class MissionsManager
{
	private DataFactory<UserMissionsData> m_missionsDataFactory = new DataFactory<UserMissionsData>("UserMissionsData");
	private UserMissionsData.MissionData m_dailyQuestConfig;

	public MissionsManager(UserMissionsData.MissionData a_dailyQuestConfig)
	{
		m_dailyQuestConfig = a_dailyQuestConfig;
	}

	public UserMissionsData GetData()
	{
		return m_missionsDataFactory.Data;
	}

	public void SetData(UserMissionsData a_missionsData)
	{
		m_missionsDataFactory.Data = a_missionsData;
	}

	public void Save(bool a_notifyListeners)
	{
		m_missionsDataFactory.Save(a_notifyListeners);
	}

	/// <summary>
	/// Today's daily quest; a quest issued on an earlier day is replaced by a new one. Null when
	/// the game config has no daily quest.
	/// </summary>
	public UserMissionsData.MissionData GetDailyQuestMissionData()
	{
		UserMissionsData.MissionData missionData = GetData().m_dailyQuestMissionData;
		if (missionData != null && !string.IsNullOrEmpty(missionData.m_missionID)
			&& new DateTime(missionData.m_issuedTime).Date == DateManager.Now.Date)
		{
			return missionData;
		}
		if (m_dailyQuestConfig == null || string.IsNullOrEmpty(m_dailyQuestConfig.m_missionID))
		{
			return null;
		}

		missionData = JsonUtility.FromJson<UserMissionsData.MissionData>(JsonUtility.ToJson(m_dailyQuestConfig));
		missionData.m_progress = 0;
		missionData.m_dispatched = false;
		missionData.m_issuedTime = DateManager.Now.Ticks;
		GetData().m_dailyQuestMissionData = missionData;
		Save(true);
		return missionData;
	}

	public DateTime GetNextDailyQuestUnlockTime()
	{
		return new DateTime(GetData().m_dailyQuestMissionData.m_dispatchedTime).Date.AddDays(1);
	}

	public void MarkDailyQuestMissionAsDispatched()
	{
		UserMissionsData.MissionData missionData = GetDailyQuestMissionData();
		if (missionData == null)
		{
			Debug.LogWarning("MarkDailyQuestMissionAsDispatched() : no daily quest");
			return;
		}
		missionData.m_dispatched = true;
		missionData.m_dispatchedTime = DateManager.Now.Ticks;
		Save(true);
	}
}
