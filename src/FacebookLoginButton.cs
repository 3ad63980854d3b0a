/*
 * Hides or shows a Unity UI button that asks the shared FacebookManager to log in, depending on
 * whether it reports a logged-in player. Setup checks that state on Start and OnEnable, and
 * results return through FacebookManager's static events, which hide the button on login success
 * and restore it on failure.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class FacebookLoginButton : MonoBehaviour
{
    Button m_button;
    [SerializeField] TextMeshProUGUI m_ButtonText;
    [SerializeField] I2.Loc.LocalizedString m_LoginTerm;
    [SerializeField] I2.Loc.LocalizedString m_LogoutTerm;

    void Awake()
    {
        m_button = GetComponent<Button>();
    }

    void Start()
    {
        Setup();
    }

    void OnEnable()
    {
        Setup();
    }

    void OnDisable()
    {
        RemoveListeners();
    }

    void OnDestroy() 
    {
        RemoveListeners();
    }

    void Setup() 
    {
        // A missing manager hides the button and logs an error, so the manager must exist before
        // this object starts or is enabled.
        if(FacebookManager.Instance != null) 
        {
            if(FacebookManager.Instance.IsLoggedIn)
                DisableButton();    
            else
                SetToLoginButton();
        }
        else
        {
            DisableButton();
            Debug.LogError("Facebook Manager was not initalized prior to button Start");    
        }
    }

    void SetToLoginButton() 
    {
        m_ButtonText.text = m_LoginTerm;
        EnableButton(()=> {FacebookLogin();});
    }

    void SetToLogoutButton() 
    {
        m_ButtonText.text = m_LogoutTerm;
        EnableButton(()=> {FacebookLogout();});
    }

    void OnLogoutSuccess(string a_response)
    {
        SetToLoginButton();
    }

    void OnLoginFail(string a_response)
    {
        SetToLoginButton();
    }

    void OnLoginSuccess(string a_response)
    {
        DisableButton();
    }

    void DisableButton()
    {
        // Deactivating runs OnDisable, which also unsubscribes; removing a handler that is not
        // subscribed does nothing, so the repeated removal is harmless.
        gameObject.SetActive(false);
        m_button.interactable = false;
        m_button.onClick.RemoveAllListeners();
        RemoveListeners();
    }

    void EnableButton(UnityEngine.Events.UnityAction a_listener)
    {
        gameObject.SetActive(true);
        m_button.interactable = true;
        // Cleared before adding so repeated enables leave exactly one click handler.
        m_button.onClick.RemoveAllListeners();
        m_button.onClick.AddListener(a_listener);
        AddListeners();
    }

    void FacebookLogin()
    {
        FacebookManager.Instance.Login();
    }

    void FacebookLogout()
    {
        FacebookManager.Instance.RequestLogOut();
    }

    void AddListeners()
    {
        // Removed first so Setup, run from both OnEnable and Start, and each failed login leave
        // one subscription each.
        RemoveListeners();
        FacebookManager.OnLoginSuccess += OnLoginSuccess;
        FacebookManager.OnLogoutSuccess += OnLogoutSuccess;
        FacebookManager.OnLoginFail += OnLoginFail;
    }

    void RemoveListeners()
    {
        // Static events keep a reference to this object, so these handlers are dropped on disable
        // and destroy to stop callbacks reaching a hidden or destroyed button.
        FacebookManager.OnLoginSuccess -= OnLoginSuccess;
        FacebookManager.OnLogoutSuccess -= OnLogoutSuccess;
        FacebookManager.OnLoginFail -= OnLoginFail;
    }
}
