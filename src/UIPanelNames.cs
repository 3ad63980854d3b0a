/*
 * Holds a fixed set of panel key strings, each identical to its field name, exposed as shared
 * static fields.
 */
using UnityEngine;

/// <summary>
/// The fields are static readonly rather than const, so their values are read at run time instead
/// of being copied into calling code when it builds.
/// </summary>
public class UIPanelNames
{
	public static readonly string CAT_GARDEN = "CAT_GARDEN";
	public static readonly string CAT_SELECTION = "CAT_SELECTION";
	public static readonly string CONTINUE = "CONTINUE";
	public static readonly string GAMEPLAY = "GAMEPLAY";
	public static readonly string GATCHA_OPEN = "GATCHA_OPEN";
	public static readonly string INTRO_ANIM = "INTRO_ANIM";
	public static readonly string LEADERBOARD = "LEADERBOARD";
	public static readonly string MAIN_MENU = "MAIN_MENU";
	public static readonly string MISSIONS = "MISSIONS";
	public static readonly string MISSIONS_UPDATE = "MISSIONS_UPDATE";
	public static readonly string PAUSED = "PAUSED";
	public static readonly string POWERUP_SELECT = "POWERUP_SELECT";
	public static readonly string RESULTS = "RESULTS";
	/// <summary>
	/// This is a separate key from SAVE_CONFLICT below: the two share a prefix but compare unequal.
	/// </summary>
	public static readonly string SAVE_CONFLICT_CONFIRMATION = "SAVE_CONFLICT_CONFIRMATION";
	public static readonly string SAVE_CONFLICT = "SAVE_CONFLICT";
	public static readonly string MILESTONE_REWARD_PANEL = "MILESTONE_REWARD_PANEL";
	public static readonly string SETTINGS = "SETTINGS";
	public static readonly string STORE = "STORE";
}
