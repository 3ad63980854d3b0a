/*
 * Wraps the Facebook Unity SDK for the app's boot sequence. Init sets the singleton and marks boot
 * finished once the SDK is ready; Login and LogOut then drive the SDK. FacebookLoginCallback sorts
 * each login result into failure, cancel or success and relays it to the matching static event. A
 * success also hands the access token to listeners added through AddAuthListener. Login and logout
 * can each log an analytics event once the analytics manager has finished booting.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using PriraRen.Skeleton.Analytics.Managers;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Analytics.Events;
using PriraRen.NetworkManager;
using System;

public class FacebookManager : AbstractBootInstance
{
    public static Action OnLogoutRequested;
    public static Action OnNoInternetAvailable;

    public static FacebookManager Instance { get; private set; }

    public static event FacebookManagerLoginEvent OnLoginSuccess;
    public static event FacebookManagerLoginEvent OnLoginFail;
    public static event FacebookManagerLoginEvent OnLogoutSuccess;
    public static event FacebookManagerLoginEvent OnLoginCancel;

    /// <summary>
    /// True only when the SDK holds a current token whose string is non-empty; SessionToken relies
    /// on this to return null instead of a blank token.
    /// </summary>
    public static bool HasValidSessionToken {
        get {
            if (AccessToken.CurrentAccessToken != null &&
                !string.IsNullOrEmpty (AccessToken.CurrentAccessToken.TokenString))
                return true;
            return false;
        }
    }

    public static string SessionToken {
        get {
            if (HasValidSessionToken)
                return AccessToken.CurrentAccessToken.TokenString;
            return null;
        }
    }

    public bool IsLoggedIn {
        get { return FB.IsLoggedIn; }
    }

    public override void Init ()
    {
        Instance = this;

        // When the SDK is already initialised, completion is signalled at once instead of calling
        // FB.Init a second time.
        if (FB.IsInitialized) {
            OnFacebookInitComplete ();
        } else {
            FB.Init (OnFacebookInitComplete, OnHideUnity);
        }
    }

    public delegate void FacebookManagerLoginEvent (string a_response);

    private List<string> m_readPermisions = new List<string> () {
        "public_profile",
        "email",
        "user_friends"
    };

    private StringEvent m_facebookAuthEvent = new StringEvent ();

    //
    // Public API
    //

    public void Login ()
    {
        // Without a connection the login dialog is never opened; only OnNoInternetAvailable is
        // raised, and only if something subscribes to it.
        if (!PriraRen.NetworkManager.NetworkManager.Instance.InternetAvailable ()) {
            if (OnNoInternetAvailable != null) {
                OnNoInternetAvailable.Invoke ();
            }
            return;
        }
        FB.LogInWithReadPermissions (m_readPermisions, FacebookLoginCallback);
    }


    public void LogOut ()
    {
        FB.LogOut ();

        // Success is reported only if the SDK already reports logged out right after FB.LogOut
        // returns.
        if (!IsLoggedIn) {
            if (OnLogoutSuccess != null) {
                OnLogoutSuccess.Invoke ("success");
                SendFacebookConnectionAnalytics (false);
            }
        }
    }

    public void RequestLogOut ()
    {
        // This only raises the request event; it does not call LogOut itself.
        if (OnLogoutRequested != null) {
            OnLogoutRequested.Invoke ();
        }
    }

    public void AddAuthListener (UnityEngine.Events.UnityAction<string> a_onAuth)
    {
        m_facebookAuthEvent.AddListener (a_onAuth);
    }

    public void RemoveAuthListener (UnityEngine.Events.UnityAction<string> a_onAuth)
    {
        m_facebookAuthEvent.RemoveListener (a_onAuth);
    }

    //
    // Private
    //
    private void OnFacebookInitComplete ()
    {
        IsBootFinished = true;
    }

    private void FacebookLoginCallback (ILoginResult a_result)
    {
        string response;
        // Checks run in this order: null result, error text, cancellation, then a non-empty raw
        // result while the SDK is logged in. Anything else, such as an empty raw result, counts as
        // a failure with the text Empty Response.
        if (a_result == null) {
            response = "Null Response";
            OnLoginFailed (response);
        }

        else if (!string.IsNullOrEmpty (a_result.Error)) {
            response = "Error Response: " + a_result.Error;
            OnLoginFailed (response);
        }

        else if (a_result.Cancelled) {
            response = "Cancelled Response: " + a_result.RawResult;
            OnLoginCancelled (response);
        }

        else if (!string.IsNullOrEmpty (a_result.RawResult) && FB.IsLoggedIn) {
            response = "Success Response: " + a_result.RawResult;
            OnLoginSuccessful (a_result);
        } else {
            response = "Empty Response";
            OnLoginFailed (response);
        }
    }

    private void OnLoginSuccessful (ILoginResult a_result)
    {
        // Auth listeners receive the token string before the static success event fires, and that
        // event receives only the fixed text success.
        m_facebookAuthEvent.Invoke (a_result.AccessToken.TokenString);

        if (OnLoginSuccess != null) {
            OnLoginSuccess.Invoke ("success");
        }

        SendFacebookConnectionAnalytics (true);
    }

    private void OnLoginFailed (string a_response)
    {
        if (OnLoginFail != null) {
            OnLoginFail.Invoke (a_response);
        }
    }

    private void OnLoginCancelled (string a_response)
    {
        if (OnLoginCancel != null) {
            OnLoginCancel.Invoke (a_response);
        }
    }

    private void OnHideUnity (bool a_isGameShown)
    {
    }

    private void SendFacebookConnectionAnalytics (bool loggedIn)
    {
        // The event is skipped when the analytics manager is absent or has not finished booting.
        if (AnalyticsManager.Instance == null || !AnalyticsManager.Instance.IsBootFinished)
            return;

        Dictionary<string, object> analyticsParameters = new Dictionary<string, object> ();
        analyticsParameters.Add("sign_up_method", "facebook");
        AnalyticsManager.Instance.LogEvent (loggedIn ? "login" : "logout", analyticsParameters);
    }
}
