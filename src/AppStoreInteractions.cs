using UnityEngine;

/// <summary>
/// Opens the app's page in the store of the platform: the App Store by app ID on iOS, otherwise
/// Google Play by bundle ID.
/// </summary>
public static class AppStoreInteractions
{
    public static void OpenAppStorePage(int a_iOSAppID, string a_bundleID)
    {
        Application.OpenURL(StoreUrl(a_iOSAppID, a_bundleID, false));
    }

    /// <summary>
    /// Google Play has no separate review page, so there the store page is opened.
    /// </summary>
    public static void OpenAppStoreReviewPage(int a_iOSAppID, string a_bundleID)
    {
        Application.OpenURL(StoreUrl(a_iOSAppID, a_bundleID, true));
    }

    private static string StoreUrl(int a_iOSAppID, string a_bundleID, bool a_review)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "itms-apps://itunes.apple.com/app/id" + a_iOSAppID + (a_review ? "?action=write-review" : string.Empty);
        }
        return "market://details?id=" + a_bundleID;
    }
}
