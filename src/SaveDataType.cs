/// <summary>
/// The value a row of the save-conflict screen shows.
/// </summary>
public enum SaveDataType
{
    HIGHSCORE,
    BUTTERFLIES,
    LEGENDARY_COINS,
    RARE_COINS,
    COMMON_COINS,
    SKINS,
    TRAILS,
    LIVES,
    GEMS
}
