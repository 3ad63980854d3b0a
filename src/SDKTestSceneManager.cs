/*
 * Builds a debug menu at startup by instantiating header and button prefabs under a scroll view.
 * Each button runs a lambda that exercises one integration: analytics, an unhandled exception,
 * Google Play Games social features, app config reads, native sharing or store pages. Buttons that
 * need a signed-in social user start non-interactable and are kept in a list. OnSocialAuthenticate
 * enables those buttons and hides the login button; it runs from the SocialManager callback or
 * after a successful login. Start builds the menu before registering that callback, because the
 * handler uses the login button the menu creates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PriraRen.Skeleton.Purchasing;
using Firebase.Analytics;
using PriraRen.Skeleton.Analytics.Managers;
using PriraRen.Skeleton.Analytics;
using PriraRen.Skeleton;
using GPGS = GooglePlayGames;

public class SDKTestSceneManager : MonoBehaviour
{
    public Text m_buildStatusText;
    public Text m_buildVersionText;

    public GameObject m_circleGestureImage;

    public RectTransform m_scrollViewContent;
    public GameObject m_guiHeaderPrefab;
    public GameObject m_guiButtonPrefab;

    private Button m_socialLoginButton;
    private List<Button> m_activeSocialTestButtons = new List<Button>();

    void Start()
    {
        m_buildStatusText.text = "[Live Ready Build]";
        m_circleGestureImage.SetActive(false);

        m_buildVersionText.text = "v" + Application.version;

        SetupDebugMenuUI();

        // Registered after SetupDebugMenuUI so that m_socialLoginButton is assigned before the
        // handler can run.
        SocialManager.AddOnAuthenticateCallback(OnSocialAuthenticate);
    }

    private void OnSocialAuthenticate()
    {
        Debug.Log("Social Login Detected!");
        // Both the SocialManager callback and the login button can call this; a second call only
        // repeats the same settings.
        foreach (Button t_button in m_activeSocialTestButtons)
        {
            t_button.interactable = true;
        }

        //Disable the login button
        m_socialLoginButton.gameObject.SetActive(false);
    }

    private void AddLabelElement(string labelText)
    {
        GameObject t_labelGO = Instantiate(m_guiHeaderPrefab, m_scrollViewContent);
        Text t_label = t_labelGO.GetComponent<Text>();
        // Resets local scale to one after parenting, so each label keeps unit scale under the
        // content.
        t_label.transform.localScale = Vector3.one;
        t_label.text = labelText;
    }

    private Button AddButtonElement(string buttonText, System.Action onClickCallback, bool active = true)
    {
        GameObject t_buttonGO = Instantiate(m_guiButtonPrefab, m_scrollViewContent);
        t_buttonGO.transform.localScale = Vector3.one;
        t_buttonGO.GetComponentInChildren<Text>().text = buttonText;
        Button t_button = t_buttonGO.GetComponent<Button>();
        // AddListener expects a UnityAction, so the System.Action is wrapped in an anonymous
        // delegate that invokes it on each click.
        t_button.onClick.AddListener(delegate { onClickCallback(); });

        // Disabled buttons still carry their listener; they become clickable only when
        // interactable is set back to true.
        if (!active)
        {
            t_button.interactable = false;
        }

        return t_button;
    }

    private void SetupDebugMenuUI()
    {
        AddLabelElement("Fyber Tests");
        AddLabelElement("Analytics Manager Tests");
        AddButtonElement("Set User Property 'Test' to 'Active'", delegate {
            AnalyticsManager.Instance.SetUserProperty("Test", "Active");
        });
        AddButtonElement("Send Custom Event 'Progress'", delegate {
            var t_eventParameters = new Dictionary<string, object>()
            {
                { "ProgressItem", "Mission 1" },
                { "ProgressAmount", "0.4" }
            };

            // All parameter values are passed as strings, including the numeric-looking progress
            // amount.
            AnalyticsManager.Instance.LogEvent("progress", t_eventParameters);
        });
        AddButtonElement("Send Predefined Event 'EventLevelUp'", delegate {
            var t_eventParameters = new Dictionary<string, object>()
            {
                { "ParameterLevel", "14" },
                { "ParameterCharacter", "TestPlayer" }
            };

            AnalyticsManager.Instance.LogEvent(PredefinedEvent.EventLevelUp, t_eventParameters);
        });

        AddLabelElement("Bugsnag Tests");
        AddButtonElement("Fire An Error Event", delegate {
            int[] testArr = new int[4];
            // Writing index 10 of a four-element array throws IndexOutOfRangeException on click,
            // and nothing here catches it.
            testArr[10] = 6;
        });

        AddLabelElement("GPGS Tests");
        m_socialLoginButton = AddButtonElement("GPGS Login", delegate {
            // Activate makes Play Games the active Social platform, so the Social.localUser call
            // below goes through it.
            GPGS.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log("GPGS login status: " + success);
                if (success)
                {
                    OnSocialAuthenticate();
                }
            });
        });
        // Added with active set to false, so it stays disabled until OnSocialAuthenticate runs.
        m_activeSocialTestButtons.Add( AddButtonElement("Show Leaderboard", delegate {
            Social.ShowLeaderboardUI();
        }, false));
        m_activeSocialTestButtons.Add(AddButtonElement("Load Achievements", delegate {
            Social.LoadAchievements(achievements => {
                Debug.Log("Achievements Loaded : " + achievements.Length);
                // Logs the count, then one line per achievement with its index, id and completed
                // flag.
                for (int i = 0; i < achievements.Length; i++)
                {
                    Debug.Log("#" + i + " " + achievements[i].id
                        + ", completed: " + achievements[i].completed);
                }
            });
        }, false));
        m_activeSocialTestButtons.Add( AddButtonElement("Show Achievments", delegate {
            Social.ShowAchievementsUI();
        }, false));
        AddLabelElement("App Config Tests");
        AddButtonElement("Retrieve Config Values", delegate {
            // Reads three config values: an integer, the first element of an array and a boolean
            // nested inside an object.
            int t_value = AppConfigManager.AppConfigJSON["test_setting"].AsInt;
            Debug.Log("test_setting : " + t_value);
            Debug.Log("testArray[0] : " + AppConfigManager.AppConfigJSON["testArray"][0].Value);
            Debug.Log("testObject[Wassup] : " + AppConfigManager.AppConfigJSON["testObject"]["Wassup"].AsBool);
        });

        AddLabelElement("Other Tests");
        AddButtonElement("Take and Share Screenshot", delegate {
            // Passes this component along with the title, body text and file name for the
            // screenshot.
            NativeShare.ShareScreenshotWithText(this, "Screenshot Test", "This is a test for sharing screenshots using native share functionality", "screenshot.png");
        });

        AddButtonElement("Visit An App Store Page", delegate {
            int t_iOSID = 0;
            string t_bundleID = "com.example.sampleapp";
            // Each store button passes its own numeric iOS id and bundle id, and these two buttons
            // use different bundle ids.
            AppStoreInteractions.OpenAppStorePage(t_iOSID, t_bundleID);
        });

        AddButtonElement("Rate App", delegate {
            int t_iOSID = 0;
            string t_bundleID = "com.example.testgame";
            AppStoreInteractions.OpenAppStoreReviewPage(t_iOSID, t_bundleID);
        });
    }
}
