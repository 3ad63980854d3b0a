using System;
using Normeno.SDK.Argo.Models;

/// <summary>
/// The player's missions; a mission with no ID stands for none.
/// </summary>
[Serializable]
public class UserMissionsData : BaseModel
{
	[Serializable]
	public class MissionData
	{
		public string m_missionID = string.Empty;
		public int m_progress;
		public int m_target;
		public bool m_dispatched;
		// Local times as ticks.
		public long m_issuedTime;
		public long m_dispatchedTime;

		public bool IsFinished { get { return m_progress >= m_target; } }
		public bool IsDispatched { get { return m_dispatched; } }
		public string ProgressUIString { get { return Math.Min(m_progress, m_target) + "/" + m_target; } }
	}

	public MissionData m_dailyQuestMissionData = new MissionData();

	public UserMissionsData Clone()
	{
		return Clone<UserMissionsData>();
	}
}
