using PriraRen.Skeleton.Scores.Providers;
using ScriptableObjects;
using UnityEngine;

/// <summary>
/// One place to reach the game's managers and configs.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	private GatchaManager m_gatchaManager = new GatchaManager();

	private SimonsCatGameConfigManager ConfigManager { get { return (SimonsCatGameConfigManager)GCGameConfigManagerBase.Instance; } }

	public UserDataManager UserDataManager { get { return ConfigManager.UserDataManager; } }
	public GameItemsConfig GameItemConfig { get { return ConfigManager.GameItemConfig; } }
	public MissionsManager MissionsManager { get { return ConfigManager.MissionsConfig; } }
	public GameConfigData GameConfig { get { return ConfigManager.GameConfigData; } }
	public GatchaManager GatchaManager { get { return m_gatchaManager; } }
	public UIManager UIManager { get { return UIManager.Instance; } }

	private void Awake()
	{
		Instance = this;
	}

	// In Start, once ArgoManager's Awake has set its Instance; the boards load when Facebook is linked.
	private void Start()
	{
		new AppScoreProvider().Init();
	}
}
