using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// The look of one pop-up type. The base fills the title, the body and the decision buttons;
    /// the close button and a tap outside close the pop-up when its closing options allow it.
    /// </summary>
    public class PopUpDressing : MonoBehaviour
    {
        [SerializeField]
        private PopupDressingType m_dressingType;
        [SerializeField]
        private TextMeshProUGUI m_titleText;
        [SerializeField]
        private TextMeshProUGUI m_bodyText;
        [SerializeField]
        private Button m_firstButton;
        [SerializeField]
        private TextMeshProUGUI m_firstButtonText;
        [SerializeField]
        private Button m_secondButton;
        [SerializeField]
        private TextMeshProUGUI m_secondButtonText;
        [SerializeField]
        private Button m_closeButton;
        [SerializeField]
        private Button m_outsideButton;
        [SerializeField]
        private Sprite m_greenButtonSprite;
        [SerializeField]
        private Sprite m_redButtonSprite;

        public PopupDressingType DressingType { get { return m_dressingType; } }

        /// <summary>
        /// Closing buttons are wired before activation, and subclasses override only
        /// PopulateContent, so this applies to every dressing. The close and outside buttons must
        /// be assigned.
        /// </summary>
        internal void Open(PopUpConfig a_config)
        {
            SetClosingButton(m_closeButton, a_config, PopUpClosingOption.TAP_CLOSE_BUTTON);
            SetClosingButton(m_outsideButton, a_config, PopUpClosingOption.TAP_OUTSIDE_POPUP);
            gameObject.SetActive(true);
            PopulateContent(a_config);
        }

        public virtual void PopulateContent(PopUpConfig a_config)
        {
            m_titleText.text = a_config.TitleText;
            m_bodyText.text = a_config.BodyText;
            SetDecisionButton(m_firstButton, m_firstButtonText, a_config, a_config.m_firstButton);
            SetDecisionButton(m_secondButton, m_secondButtonText, a_config, a_config.m_secondButton);
        }

        /// <summary>
        /// Runs after the manager has deactivated the object. Any button may be unassigned here,
        /// unlike in Open.
        /// </summary>
        public virtual void OnClosed()
        {
            Button[] buttons = { m_firstButton, m_secondButton, m_closeButton, m_outsideButton };
            foreach (Button button in buttons)
            {
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                }
            }
        }

        /// <summary>
        /// The dressing is reused for each pop-up of its type, so old listeners are cleared first.
        /// A disallowed option leaves the button visible but not interactable.
        /// </summary>
        private void SetClosingButton(Button a_button, PopUpConfig a_config, PopUpClosingOption a_option)
        {
            a_button.onClick.RemoveAllListeners();
            // m_closingOptions is a flag set: TAP_CLOSE_BUTTON | TAP_OUTSIDE_POPUP enables both
            // buttons.
            bool closes = (a_config.m_closingOptions & a_option) != 0;
            a_button.interactable = closes;
            if (closes)
            {
                a_button.onClick.AddListener(() => PopUpManager.Instance.ClosePopUp(a_config));
            }
        }

        private void SetDecisionButton(Button a_button, TextMeshProUGUI a_text, PopUpConfig a_config, PopUpButtonConfig a_buttonConfig)
        {
            a_button.onClick.RemoveAllListeners();
            a_button.gameObject.SetActive(a_buttonConfig != null);
            if (a_buttonConfig == null)
            {
                return;
            }

            a_text.text = a_buttonConfig.m_text;
            // RED gets the red sprite; any other colour falls back to green.
            a_button.GetComponent<Image>().sprite = a_buttonConfig.m_color == PopUpButtonColor.RED ? m_redButtonSprite : m_greenButtonSprite;
            a_button.onClick.AddListener(() => OnDecisionButtonPressed(a_config, a_buttonConfig));
        }

        private void OnDecisionButtonPressed(PopUpConfig a_config, PopUpButtonConfig a_buttonConfig)
        {
            // The action runs before any close, while this pop-up is still the shown one.
            if (a_buttonConfig.m_action != null)
            {
                a_buttonConfig.m_action();
            }
            if ((a_config.m_closingOptions & PopUpClosingOption.TAP_DECISION_BUTTONS) != 0)
            {
                PopUpManager.Instance.ClosePopUp(a_config);
            }
        }
    }
}
