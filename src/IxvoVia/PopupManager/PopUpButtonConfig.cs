using System;
using I2.Loc;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// A decision button: its label, the action it runs (null only dismisses) and its colour.
    /// </summary>
    public class PopUpButtonConfig
    {
        public string m_text;
        public Action m_action;
        public PopUpButtonColor m_color;

        public PopUpButtonConfig(LocalizedString a_text, Action a_action, PopUpButtonColor a_color)
        {
            m_text = a_text;
            m_action = a_action;
            m_color = a_color;
        }
    }

    public enum PopUpButtonColor
    {
        GREEN,
        RED
    }
}
