using CalvoLor;

/// <summary>
/// The game's config manager; it adds the player's profile.
/// </summary>
public class SimonsCatGameConfigManager : CalvoLorGameConfigManager
{
	public UserDataManager UserDataManager { get; private set; }

	protected override void LoadConfigs()
	{
		base.LoadConfigs();
		UserDataManager = new UserDataManager();
	}
}
