using System;
using I2.Loc;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// What a pop-up shows and how it behaves: its texts, up to two decision buttons, the dressing
    /// it is shown in, how it can be closed and its place in the queue.
    /// </summary>
    public class PopUpConfig
    {
        public PopupDressingType m_dressingType;
        public PopUpClosingOption m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON |
            PopUpClosingOption.TAP_OUTSIDE_POPUP | PopUpClosingOption.TAP_DECISION_BUTTONS;
        public PopUpPriority m_priority = PopUpPriority.LOW;
        public PopUpButtonConfig m_firstButton;
        public PopUpButtonConfig m_secondButton;

        private string m_titleText = string.Empty;
        private string m_bodyText = string.Empty;

        public string TitleText { get { return m_titleText; } }
        public string BodyText { get { return m_bodyText; } }

        public void SetTitleText(LocalizedString a_text)
        {
            m_titleText = a_text;
        }

        public void SetBodyText(LocalizedString a_text)
        {
            m_bodyText = a_text;
        }
    }

    public enum PopupDressingType
    {
        GENERIC_SMALL_POPUP,
        GENERIC_SMALL_ONLY_TITLE_POPUP,
        GENERIC_LARGE_POPUP,
        POSITIVE_LARGE_POPUP,
        ERROR,
        APP_UPDATE_POPUP,
        PLAYER_REWARD_POPUP,
        PROMOTION_POPUP,
        DAILY_CAT_DEAL_POPUP
    }

    [Flags]
    public enum PopUpClosingOption
    {
        TAP_CLOSE_BUTTON = 1,
        TAP_OUTSIDE_POPUP = 2,
        TAP_DECISION_BUTTONS = 4
    }

    /// <summary>
    /// Waiting pop-ups of a higher priority are shown first.
    /// </summary>
    public enum PopUpPriority
    {
        LOW,
        HIGH
    }
}
