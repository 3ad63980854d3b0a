using ScriptableObjects;
using UnityEngine;

namespace CalvoLor
{
	/// <summary>
	/// Loads the shipped game config and, from it, the item and mission configs.
	/// </summary>
	public class CalvoLorGameConfigManager : GCGameConfigManagerBase
	{
		[SerializeField]
		private string m_gameConfigName = "game_config";

		public GameConfigData GameConfigData { get; private set; }

		protected override void LoadConfigs()
		{
			GameConfigData = JsonUtility.FromJson<GameConfigData>(Resources.Load<TextAsset>(m_gameConfigName).text);
			GameItemConfig = new GameItemsConfig(GameConfigData.m_staticItemData);
			MissionsConfig = new MissionsManager(GameConfigData.m_dailyQuestMission);
		}
	}
}
