using System;
using GooglePlayGames;
using UnityEngine;

namespace PriraRen.Skeleton
{
    /// <summary>
    /// Signs in and out of the platform game service and tells the registered callbacks.
    /// </summary>
    public static class SocialManager
    {
        private static Action s_onAuthenticate;
        private static Action s_onLoggedOut;
        private static Action s_onNoInternetAvailable;

        /// <summary>
        /// Callbacks are only ever added; adding the same one twice runs it twice.
        /// </summary>
        public static void AddOnAuthenticateCallback(Action a_callback)
        {
            s_onAuthenticate += a_callback;
        }

        public static void AddOnLoggedOutCallback(Action a_callback)
        {
            s_onLoggedOut += a_callback;
        }

        public static void AddOnNoInternetAvailableCallback(Action a_callback)
        {
            s_onNoInternetAvailable += a_callback;
        }

        public static void TryToAuthenticate()
        {
            // Offline, neither activation nor sign-in is tried; only the no-internet callbacks
            // run.
            if (!NetworkManager.NetworkManager.Instance.InternetAvailable())
            {
                Debug.Log("SocialManager: no internet, sign-in not tried");
                if (s_onNoInternetAvailable != null)
                {
                    s_onNoInternetAvailable();
                }
                return;
            }

            // Activation makes Play Games the platform behind Social.localUser.
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool a_success) =>
            {
                Debug.Log("SocialManager: sign-in " + (a_success ? "succeeded" : "failed"));
                // A failed sign-in only logs; no callback is told.
                if (a_success && s_onAuthenticate != null)
                {
                    s_onAuthenticate();
                }
            });
        }

        public static void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
            Debug.Log("SocialManager: signed out");
            // Logged-out callbacks run without checking any sign-in state.
            if (s_onLoggedOut != null)
            {
                s_onLoggedOut();
            }
        }
    }
}
