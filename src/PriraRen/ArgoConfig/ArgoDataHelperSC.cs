/*
 * Moves four blocks of local game state (user profile, items, missions, analytics) between the
 * live managers and a UserV3 object. LoadLocalDataIntoUserObject fills the object from the global
 * config manager and the inspector-assigned analytics helper. SetDataFromCloud goes the other way:
 * it pushes each block into its manager and saves it. Both directions pass Clone() results rather
 * than the live objects.
 */
using Normeno.SDK.Argo.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace PriraRen.ArgoConfig
{
    public class ArgoDataHelperSC : AbstractArgoDataHelper
    {
        /// <summary>
        /// Assigned in the Unity inspector; when left empty, analytics data is written as a new
        /// empty instance and cloud analytics data is skipped.
        /// </summary>
        [SerializeField]
        private AnalyticsHelper m_analyticsHelper;

        /// <summary>
        /// Replaces userData with a fresh empty UserData and rebuilds gameData. Every gameData
        /// section falls back to a new empty instance when its source is missing, so none of them
        /// is null afterwards.
        /// </summary>
        public override void LoadLocalDataIntoUserObject(UserV3 a_user)
        {
            a_user.userData = new UserData();

            // Explicit cast: a null Instance stays null, but an Instance of another type throws
            // InvalidCastException.
            SimonsCatGameConfigManager gameConfigManager = ((SimonsCatGameConfigManager)GCGameConfigManagerBase.Instance);
            
            a_user.gameData = new GameData();

            if (gameConfigManager != null && gameConfigManager.UserDataManager != null)
            {
                a_user.gameData.m_userProfileData = gameConfigManager.UserDataManager.UserData.Clone();
            }
            else
            {
                a_user.gameData.m_userProfileData = new UserProfileData();
            }
            
            // GetData() is called once for the null check and again for the clone.
            if (GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.GameItemConfig != null && GCGameConfigManagerBase.Instance.GameItemConfig.GetData() != null)
            {
                a_user.gameData.m_itemsData = GCGameConfigManagerBase.Instance.GameItemConfig.GetData().Clone<UserItemsData>();
            }
            else
            {
                a_user.gameData.m_itemsData = new UserItemsData();
            }

            if (GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.MissionsConfig != null && GCGameConfigManagerBase.Instance.MissionsConfig.GetData() != null)
            {
                a_user.gameData.m_missionsData = GCGameConfigManagerBase.Instance.MissionsConfig.GetData().Clone();
            }
            else
            {
                a_user.gameData.m_missionsData = new UserMissionsData();
            }

            if (m_analyticsHelper != null && m_analyticsHelper.GetData() != null)
            {
                a_user.gameData.m_analyticsHelperData = m_analyticsHelper.GetData().Clone();
            }
            else
            {
                a_user.gameData.m_analyticsHelperData = new AnalyticsHelperData();
            }
            
            // Logs the whole filled object as indented JSON at error level.
            Debug.LogError("LoadLocalDataIntoUserObject \n" + JsonUtility.ToJson(a_user, true));
        }

        /// <summary>
        /// Expects gameData and its four sections to be set, as LoadLocalDataIntoUserObject leaves
        /// them. Each section is applied independently: a missing target only logs a warning, and
        /// the remaining sections are still applied and saved.
        /// </summary>
        public override void SetDataFromCloud(UserV3 a_user)
        {
            SimonsCatGameConfigManager gameConfigManager = ((SimonsCatGameConfigManager)GCGameConfigManagerBase.Instance);

            if (gameConfigManager != null && gameConfigManager.UserDataManager != null)
            {
                gameConfigManager.UserDataManager.SetData(a_user.gameData.m_userProfileData.Clone());
                // Saves right after SetData, so each section is persisted before the next one is
                // touched.
                gameConfigManager.UserDataManager.Save(false);
            }
            else
            {
                Debug.LogWarning($"SetDataFromCloud() UserDataManager is null!");
            }
            
            if (GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.GameItemConfig != null)
            {
                GCGameConfigManagerBase.Instance.GameItemConfig.SetData(a_user.gameData.m_itemsData.Clone<UserItemsData>());
                GCGameConfigManagerBase.Instance.GameItemConfig.Save(false);
            }
            else
            {
                Debug.LogWarning($"SetDataFromCloud() GCGameConfigManagerBase.Instance or GCGameConfigManagerBase.Instance.GameItemConfig is null!");
            }

            if (GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.MissionsConfig != null)
            {
                GCGameConfigManagerBase.Instance.MissionsConfig.SetData(a_user.gameData.m_missionsData.Clone());
                GCGameConfigManagerBase.Instance.MissionsConfig.Save(false);
            }
            else
            {
                Debug.LogWarning($"SetDataFromCloud() GCGameConfigManagerBase.Instance or GCGameConfigManagerBase.Instance.MissionsConfig is null!");
            }

            if (m_analyticsHelper != null)
            {
                m_analyticsHelper.SetData(a_user.gameData.m_analyticsHelperData.Clone());
                m_analyticsHelper.Save(false);
            }
            else
            {
                Debug.LogWarning($"SetDataFromCloud() m_analyticsHelper is null!");
            }
        }
    }
}
