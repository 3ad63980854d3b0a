/*
 * Tracks leaderboard readiness and builds leaderboard entries once a social login includes the
 * facebook provider. That update requests leaderboard configs, and each config becomes a
 * LeaderboardData that is refreshed and cached in a list. Status goes to UNINITIALISED in Init and
 * LOADING on any provider update, then to COMPLETE or FAILED from the config request callbacks.
 * LogScore and the lookup methods only read the cached list, so until configs arrive they return
 * null or do nothing. Init must run first, because its subscription is what starts the chain.
 */
using PriraRen.Skeleton.Argo;
using System.Collections.Generic;
using UnityEngine;

namespace PriraRen.Skeleton.Scores.Providers
{
    public class AppScoreProvider : PriraRen.Skeleton.Scores.Abstract.AbstractScoreProvider
    {
        /// <summary>
        /// Gates LogScore: only the COMPLETE status lets a score be saved.
        /// </summary>
        private LeaderboardStatusEnum m_currentStatus;

        private Normeno.SDK.Argo.Models.LeaderboardConfig[] m_leaderboardConfigs;
        private List<LeaderboardData> m_leaderboardData;

        public AppScoreProvider()
        {
        }

        public override void Init()
        {
            //Begin Pre Auth
            m_currentStatus = LeaderboardStatusEnum.UNINITIALISED;

            // Each call to Init adds another subscription, so calling it twice makes the handler
            // run twice per update.
            ArgoManager.Instance.m_onSocialProvidersUpdated += OnFacebookAuth;
        }

        private void OnFacebookAuth(Dictionary<Normeno.SDK.Argo.ArgoAuthFacade.Providers, string> providers)
        {
            // Set on every provider update; when the facebook key is absent, no request is made
            // and the status stays LOADING.
            m_currentStatus = LeaderboardStatusEnum.LOADING;

            if (providers.ContainsKey(Normeno.SDK.Argo.ArgoAuthFacade.Providers.facebook))
            {
                ArgoManager.Instance.GetLeaderboardConfig(OnGetLeaderboardConfigSuccess, OnGetLeaderboardConfigFail);
            }
        }

        public override void LogScore(int a_score)
        {
            if (CurrentStatus != LeaderboardStatusEnum.COMPLETE)
            {
                return;
            }

            LeaderboardData t_weeklyData = GetLeaderboardData(ScoreTypeEnum.WEEKLY);
            LeaderboardData t_friendsData = GetLeaderboardData(ScoreTypeEnum.FRIENDS);

            if (t_weeklyData != null && t_friendsData != null)
            {
                // One call writes the score to both leaderboard ids; both callbacks are null, so
                // the outcome of the save is not reported here.
                ArgoManager.Instance.SaveLeaderboardScore(new string[] { t_weeklyData.Id, t_friendsData.Id }, a_score, null, null);
            }
            else
            {
                Debug.LogWarning("AppScoreProvider.LogScore() leaderboards are null...");
            }
        }

        private void OnGetLeaderboardConfigSuccess(Normeno.SDK.Argo.Models.LeaderboardConfig[] a_leaderboardConfigs)
        {
            // COMPLETE is set before the list is built, but LoadLeaderboardScores runs in this
            // same call, so the list is filled by the time this method returns.
            m_currentStatus = LeaderboardStatusEnum.COMPLETE;
            m_leaderboardConfigs = a_leaderboardConfigs;
            LoadLeaderboardScores();
        }

        private void OnGetLeaderboardConfigFail(ZALVOTEC.Models.HTTPResponse a_response)
        {
            m_currentStatus = LeaderboardStatusEnum.FAILED;
        }

        private void LoadLeaderboardScores()
        {
            //If we haven't created the leaderboard list, create it
            if (m_leaderboardData == null)
            {
                m_leaderboardData = new List<LeaderboardData>();
            }

            //Clear out the list
            m_leaderboardData.Clear();

            LeaderboardData t_newData;

            //Loop through each leaderboard config
            foreach (var t_leaderboardConfig in m_leaderboardConfigs)
            {
                Debug.Log("Loading scores from config: " + t_leaderboardConfig.leaderboardId + " / " + t_leaderboardConfig.dateType);

                // Any dateType other than weekly becomes FRIENDS, so two such configs give two
                // FRIENDS entries and GetLeaderboardData returns only the first.
                ScoreTypeEnum t_scoreType = GetScoreTypeFromDateType(t_leaderboardConfig.dateType);

                //Create a new data instance from the config value
                t_newData = new LeaderboardData(GetScoreTypeFromDateType(t_leaderboardConfig.dateType), t_leaderboardConfig.leaderboardId, t_scoreType == ScoreTypeEnum.WEEKLY);
                //Add it to the data list
                m_leaderboardData.Add(t_newData);

                //Refresh the data
                t_newData.RefreshData();
            }
        }

        public override LeaderboardData GetLeaderboardData(ScoreTypeEnum a_scoreType)
        {
            // The list is null before the first config success and empty when the config array was
            // empty; both cases yield null.
            if (m_leaderboardData == null || m_leaderboardData.Count < 1)
            {
                return null;
            }

            foreach (var t_data in m_leaderboardData)
            {
                //If this data is the same type as requested, return it
                if (t_data.ScoreType == a_scoreType)
                {
                    return t_data;
                }
            }

            //Could not find the leaderboard for some reason
            return null;
        }

        private ScoreTypeEnum GetScoreTypeFromDateType(string m_dateType)
        {
            // The comparison ignores case, so "Weekly" and "WEEKLY" both map to WEEKLY; every
            // other value falls through to FRIENDS.
            if (m_dateType.ToLower() == "weekly")
            {
                return ScoreTypeEnum.WEEKLY;
            }

            return ScoreTypeEnum.FRIENDS;
        }

        public override PlayerScoreData[] GetScoreData(ScoreTypeEnum a_scoreType)
        {
            LeaderboardData t_data = GetLeaderboardData(a_scoreType);

            if (t_data == null)
            {
                return null;
            }

            // A null result means no entry of that type exists yet; otherwise the array comes
            // straight from the cached entry.
            return t_data.ScoreData;
        }

        public LeaderboardStatusEnum CurrentStatus
        {
            get
            {
                return m_currentStatus;
            }
        }
    }
}
