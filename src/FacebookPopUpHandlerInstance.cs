/*
 * Turns static FacebookManager login and logout events into popups, and Init wires them up.
 * Success and logout popups are built here with low priority. Failure, cancel and offline events
 * are passed to the shared generic handler. A logout request opens a confirmation popup whose
 * second button calls the injected FacebookManager instance to log out, and that in turn can raise
 * the logout-success event.
 */
using IxvoVia.PopupManager;
using I2.Loc;
using UnityEngine;


public class FacebookPopUpHandlerInstance : AbstractPopUpHandlerInstance
{
    [SerializeField] FacebookManager m_facebookManager;
    /// <summary>
    /// Used only to reuse its failure and offline popups instead of building them here.
    /// </summary>
    [SerializeField] GenericPopUpHandlerInstance m_genericPopUpHandlerInstance;
    [SerializeField] LocalizedString m_loginTitle;
    [SerializeField] LocalizedString m_loginText;
    [SerializeField] LocalizedString m_logoutRequestTitle;
    [SerializeField] LocalizedString m_logoutRequestText;
    [SerializeField] LocalizedString m_logoutTitle;
    [SerializeField] LocalizedString m_logoutText;
    [SerializeField] LocalizedString m_firstLogoutButtonText;
    [SerializeField] LocalizedString m_secondLogoutButtonText;

    public override void Init()
    {
        // These are static events, so the subscriptions depend on Init running, not on which
        // FacebookManager is assigned.
        FacebookManager.OnLoginSuccess += OnLoginSuccess;
        FacebookManager.OnLoginFail += OnLoginFail;
        // Cancel shares the failure handler, so a cancelled login shows the same generic failure
        // popup.
        FacebookManager.OnLoginCancel += OnLoginFail;
        FacebookManager.OnLogoutRequested += OnLogoutRequested;
        FacebookManager.OnLogoutSuccess += OnLogoutSuccess;
        FacebookManager.OnNoInternetAvailable += OnNoInternetAvailable;
    }

    private void OnLogoutSuccess(string a_response)
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_logoutTitle);
        popUpConfig.SetBodyText(m_logoutText);
        popUpConfig.m_priority = PopUpPriority.LOW;
        popUpConfig.m_dressingType = PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP;

        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    private void OnLogoutRequested()
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_logoutRequestTitle);
        popUpConfig.SetBodyText(m_logoutRequestText);
        popUpConfig.m_priority = PopUpPriority.LOW;
        popUpConfig.m_dressingType = PopupDressingType.GENERIC_LARGE_POPUP;
        // The close button or either decision button can dismiss the popup; tapping outside it
        // does not.
        popUpConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_DECISION_BUTTONS;
        // The first button has no callback, so it just closes the popup and leaves the user logged
        // in.
        popUpConfig.m_firstButton = new PopUpButtonConfig(m_firstLogoutButtonText, null, PopUpButtonColor.RED);
        popUpConfig.m_secondButton =
            new PopUpButtonConfig(m_secondLogoutButtonText, m_facebookManager.LogOut, PopUpButtonColor.GREEN);

        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    private void OnLoginSuccess(string a_response)
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_loginTitle);
        popUpConfig.SetBodyText(m_loginText);
        popUpConfig.m_priority = PopUpPriority.LOW;
        popUpConfig.m_dressingType = PopupDressingType.POSITIVE_LARGE_POPUP;

        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    private void OnLoginFail(string a_response)
    {
        // The response string is ignored, so every failure or cancellation shows one generic
        // message.
        m_genericPopUpHandlerInstance.TriggerGenericFailurePopUp();
    }

    private void OnNoInternetAvailable()
    {
        m_genericPopUpHandlerInstance.TriggerGenericOfflinePopUp();
    }
}
