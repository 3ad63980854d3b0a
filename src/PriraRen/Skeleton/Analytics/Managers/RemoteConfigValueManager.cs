/*
 * Declares named Firebase Remote Config entries as static fields, each pairing a key with a
 * default string. A key's default is registered with FirebaseRemoteConfig lazily, the first time
 * that entry's Name is read. A static dictionary shared by all entries records every key
 * registered, so two entries using the same key are reported instead of being registered twice.
 */
using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine;

namespace PriraRen.Skeleton.Analytics.Managers
{
    public class RemoteConfigValueManager
    {
        public static RemoteConfigValue m_itemsConfig =
            new RemoteConfigValue("ItemConfigName", "items_v1");

        public static RemoteConfigValue m_experimentID =
            new RemoteConfigValue("ExperimentID", string.Empty);

        public static RemoteConfigValue m_valentinesEnabled =
            new RemoteConfigValue("Offer_Valentines_Enabled", "false");
        public static RemoteConfigValue m_valentinesStartDate =
            new RemoteConfigValue("Offer_Valentines_StartDate", "10:10 15-02-1901");
        public static RemoteConfigValue m_valentinesEndDate =
            new RemoteConfigValue("Offer_Valentines_EndDate", "10:10 16-02-1901");

        public static RemoteConfigValue m_easterEnabled =
            new RemoteConfigValue("Offer_Easter_Enabled", "false");
        public static RemoteConfigValue m_easterStartDate =
            new RemoteConfigValue("Offer_Easter_StartDate", "10:10 15-02-1901");
        public static RemoteConfigValue m_easterEndDate =
            new RemoteConfigValue("Offer_Easter_EndDate", "10:10 16-02-1901");

        public static RemoteConfigValue m_advertInterstitialFrequency = new RemoteConfigValue("Advert_Interstitial_Frequency", "-1");

        public static RemoteConfigValue m_advertInterstitialSessionDelay = new RemoteConfigValue("Advert_Interstitial_Session_Delay", "0");

        public class RemoteConfigValue
        {
            /// <summary>
            /// Shared by all instances; it maps each key already registered to its default and is
            /// used only to detect duplicate keys.
            /// </summary>
            private static readonly Dictionary<string, object> s_setValues = new Dictionary<string, object>();

            private readonly string m_name;
            private readonly string m_defaultValue;

            public RemoteConfigValue(string a_name, string a_defaultValue)
            {
                DefaultSet = false;
                m_name = a_name;
                m_defaultValue = a_defaultValue;
            }

            /// <summary>
            /// Stays false until this instance has registered its default; an instance whose key
            /// was already taken keeps it false.
            /// </summary>
            public bool DefaultSet { get; private set; }
            public string Name
            {
                get
                {
                    if (DefaultSet)
                    {
                        return m_name;
                    }

                    // On a duplicate key the error is logged on every read, since DefaultSet never
                    // becomes true, and the name is still returned.
                    if (s_setValues.ContainsKey(m_name))
                    {
                        Debug.LogError("The requested key value of " + m_name
                            + " has aready been assigned to a different Remote Config Value");
                    }
                    else
                    {
                        s_setValues.Add(m_name, m_defaultValue);

                        var defaults = new Dictionary<string, object>
                        {
                            { m_name, m_defaultValue }
                        };
                        // Passes only this one key; for example, reading m_itemsConfig.Name first
                        // registers ItemConfigName with the default items_v1.
                        FirebaseRemoteConfig.SetDefaults(defaults);
                        DefaultSet = true;
                    }

                    return m_name;
                }
            }
        }
    }
}
