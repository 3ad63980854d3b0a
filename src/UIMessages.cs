/// <summary>
/// The messages sent through the UIMessageManager.
/// </summary>
public enum UIMessages
{
    UI_OPEN_PANEL,
    OPEN_DAILY_QUEST_TAB,
    REFRESH_CURRENCY_UI,
    LOAD_CONFLICT_DATA
}
