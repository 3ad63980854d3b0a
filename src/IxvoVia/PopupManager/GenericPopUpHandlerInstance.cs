using I2.Loc;
using UnityEngine;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// The shared failure and offline pop-ups that other handlers open.
    /// </summary>
    public class GenericPopUpHandlerInstance : AbstractPopUpHandlerInstance
    {
        [SerializeField] LocalizedString m_failureTitle;
        [SerializeField] LocalizedString m_failureText;
        [SerializeField] LocalizedString m_offlineTitle;
        [SerializeField] LocalizedString m_offlineText;

        private PopUpConfig m_failurePopUpConfig;
        private PopUpConfig m_offlinePopUpConfig;

        /// <summary>
        /// PopUpManager.Awake calls this for each listed handler. Both configs are built once here,
        /// so every trigger reopens the same config object.
        /// </summary>
        public override void Init()
        {
            m_failurePopUpConfig = CreateErrorPopUpConfig(m_failureTitle, m_failureText);
            m_offlinePopUpConfig = CreateErrorPopUpConfig(m_offlineTitle, m_offlineText);
        }

        public void TriggerGenericFailurePopUp()
        {
            PopUpManager.Instance.OpenPopUp(m_failurePopUpConfig, null);
        }

        public void TriggerGenericOfflinePopUp()
        {
            PopUpManager.Instance.OpenPopUp(m_offlinePopUpConfig, null);
        }

        /// <summary>
        /// LOW priority lets any higher-priority pop-up that is waiting be shown first. Only the
        /// close button or a tap outside closes it, not decision buttons.
        /// </summary>
        private PopUpConfig CreateErrorPopUpConfig(LocalizedString a_title, LocalizedString a_text)
        {
            PopUpConfig popUpConfig = new PopUpConfig();
            popUpConfig.SetTitleText(a_title);
            popUpConfig.SetBodyText(a_text);
            popUpConfig.m_priority = PopUpPriority.LOW;
            popUpConfig.m_dressingType = PopupDressingType.ERROR;
            popUpConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP;
            return popUpConfig;
        }
    }
}
