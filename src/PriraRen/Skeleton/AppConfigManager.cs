using System;
using SimpleJSON;
using UnityEngine;

namespace PriraRen.Skeleton
{
    /// <summary>
    /// The app settings shipped in Resources/app_config.json, read on first use.
    /// </summary>
    public static class AppConfigManager
    {
        /// <summary>
        /// Resource name without extension, as Resources.Load expects.
        /// </summary>
        private const string c_appConfigResourceName = "app_config";

        private static JSONNode s_appConfigJSON;
        private static GlobalAppSettings s_globalAppSettings;

        public static JSONNode AppConfigJSON
        {
            get
            {
                Load();
                return s_appConfigJSON;
            }
        }

        public static GlobalAppSettings GlobalAppSettingsInstance
        {
            get
            {
                Load();
                return s_globalAppSettings;
            }
        }

        /// <summary>
        /// Loads once. A missing resource makes Resources.Load return null, and the .text read then
        /// throws on every access.
        /// </summary>
        private static void Load()
        {
            if (s_appConfigJSON != null)
            {
                return;
            }

            string configText = Resources.Load<TextAsset>(c_appConfigResourceName).text;
            s_appConfigJSON = JSON.Parse(configText);
            // Both views come from the same text; JsonUtility fills fyber from a matching key and
            // leaves unmatched fields at their defaults.
            s_globalAppSettings = JsonUtility.FromJson<GlobalAppSettings>(configText);
            Debug.Log("AppConfigManager: loaded " + c_appConfigResourceName);
        }

        [Serializable]
        public class GlobalAppSettings
        {
            public FyberSettings fyber;
        }

        [Serializable]
        public class FyberSettings
        {
            public string m_androidFyberAppID;
            public string m_androidFyberSecurityToken;
        }
    }
}
