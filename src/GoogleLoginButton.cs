/*
 * Shows an Android-only button that signs the player in or out of the social service and reports
 * the result in popups. Awake hides the object on other platforms. On Android it registers login,
 * logout and no-internet callbacks with SocialManager, plus its own click handler. A click records
 * that the user asked, then picks sign-out or sign-in from the current authentication state. The
 * callback that follows swaps the button label, and it opens a confirmation popup only when a
 * click requested the change.
 */
using IxvoVia.PopupManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GoogleLoginButton : MonoBehaviour
{
    private Button m_Button;
    [SerializeField]
    private TextMeshProUGUI m_ButtonText;
    [SerializeField]
    private I2.Loc.LocalizedString m_LoginTerm;
    [SerializeField]
    private I2.Loc.LocalizedString m_LogoutTerm;
    [SerializeField]
    private I2.Loc.LocalizedString m_loginPopupTitle;
    [SerializeField]
    private I2.Loc.LocalizedString m_loginPopupText;
    [SerializeField]
    private I2.Loc.LocalizedString m_logoutPopupTitle;
    [SerializeField]
    private I2.Loc.LocalizedString m_logoutPoupText;
    [SerializeField]
    private I2.Loc.LocalizedString m_offlinePopupTitle;
    [SerializeField]
    private I2.Loc.LocalizedString m_offlinePoupText;
    /// <summary>
    /// Set by a click and cleared by the next login or logout callback, so authentication that
    /// happens without a click updates the label but shows no popup.
    /// </summary>
    private bool m_pressedLoginButton = false;

    private void Awake()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            // Because the object is deactivated here, AddListeners never runs: m_Button stays null
            // and no SocialManager callbacks are registered on other platforms.
            gameObject.SetActive(false);
        }
        else
        {
            m_Button = GetComponent<Button>();
            AddListeners();
        }
    }

    private void AddListeners()
    {
        PriraRen.Skeleton.SocialManager.AddOnAuthenticateCallback(OnLoggedIn);
        PriraRen.Skeleton.SocialManager.AddOnLoggedOutCallback(OnLoggedOut);
        PriraRen.Skeleton.SocialManager.AddOnNoInternetAvailableCallback(OnOfflinePopUp);
        m_Button.onClick.AddListener(OnClick);
    }

    private void OnLoggedIn()
    {
        // The localized term is converted to a string here, so the label names the action now
        // available, which is logging out once logged in.
        m_ButtonText.text = m_LogoutTerm;
        if (m_pressedLoginButton)
        {
            OnLoginSuccessPopUp();
            m_pressedLoginButton = false;
        }
        Debug.Log("Logged into Google Play Services");
    }

    private void OnLoggedOut()
    {
        m_ButtonText.text = m_LoginTerm;
        if (m_pressedLoginButton)
        {
            OnLogoutSuccessPopUp();
            m_pressedLoginButton = false;
        }
        Debug.Log("Logged out of Google Play Services");
    }

    private void OnClick()
    {
        m_pressedLoginButton = true;
        // Clearing and then re-adding leaves OnClick as the only runtime listener on the button
        // after each press.
        m_Button.onClick.RemoveAllListeners();
        // The action is chosen from the live authentication state, not from the label, so a label
        // that is out of step cannot trigger the wrong call.
        if (UnityEngine.Social.localUser.authenticated == true)
        {
            Debug.Log("Attempt to logout of Google Play Services");
            AttemptToLogOut();
        }
        else
        {
            Debug.Log("Attempt to login to Google Play Services");
            AttemptToLogin();
        }
        m_Button.onClick.AddListener(OnClick);
    }

    private void AttemptToLogin()
    {
        PriraRen.Skeleton.SocialManager.TryToAuthenticate();
    }

    private void AttemptToLogOut()
    {
        PriraRen.Skeleton.SocialManager.SignOut();
    }

    private void OnLogoutSuccessPopUp()
    {
        PopUpConfig popupData = new PopUpConfig();
        popupData.SetTitleText(m_logoutPopupTitle);
        popupData.SetBodyText(m_logoutPoupText);
        popupData.m_priority = PopUpPriority.LOW;
        popupData.m_dressingType = PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP;
        PopUpManager.Instance.OpenPopUp(popupData, null);
    }

    private void OnLoginSuccessPopUp()
    {
        PopUpConfig popupData = new PopUpConfig();
        popupData.SetTitleText(m_loginPopupTitle);
        popupData.SetBodyText(m_loginPopupText);
        popupData.m_priority = PopUpPriority.LOW;
        popupData.m_dressingType = PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP;
        PopUpManager.Instance.OpenPopUp(popupData, null);
    }

    private void OnOfflinePopUp()
    {
        PopUpConfig popupData = new PopUpConfig();
        popupData.SetTitleText(m_offlinePopupTitle);
        popupData.SetBodyText(m_offlinePoupText);
        popupData.m_priority = PopUpPriority.LOW;
        popupData.m_dressingType = PopupDressingType.ERROR;
        // The flags are OR-ed, so the error popup closes from either its close button or a tap
        // outside. The success popups keep their default closing options.
        popupData.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP;
        PopUpManager.Instance.OpenPopUp(popupData, null);
    }
}
