using PriraRen.Skeleton;

/// <summary>
/// Boot step that loads the game's configs and the player's data kept with them.
/// </summary>
public abstract class GCGameConfigManagerBase : AbstractBootInstance
{
	public static GCGameConfigManagerBase Instance;

	public GameItemsConfig GameItemConfig { get; protected set; }
	public MissionsManager MissionsConfig { get; protected set; }

	public override void Init()
	{
		Instance = this;
		LoadConfigs();
		IsBootFinished = true;
	}

	protected abstract void LoadConfigs();
}
