using System;
using Normeno.SDK.Argo.Models;
using PriraRen.Skeleton.Argo;
using UnityEngine;
using ZALVOTEC.Models;

namespace PriraRen.Skeleton.Scores
{
    /// <summary>
    /// One leaderboard and its last loaded scores; a global board reads every player's scores, a
    /// friends board only the player's friends'.
    /// </summary>
    public class LeaderboardData
    {
        private const int SCORES_LENGTH = 10;

        private bool m_isGlobal;

        public ScoreTypeEnum ScoreType { get; private set; }
        public string Id { get; private set; }
        public PlayerScoreData[] ScoreData { get; private set; }

        /// <summary>
        /// ScoreData starts as an empty array and is never null.
        /// </summary>
        public LeaderboardData(ScoreTypeEnum a_scoreType, string a_id, bool a_isGlobal)
        {
            ScoreType = a_scoreType;
            Id = a_id;
            m_isGlobal = a_isGlobal;
            ScoreData = new PlayerScoreData[0];
        }

        /// <summary>
        /// Global boards query all players, others the player's friends, with the same range
        /// arguments.
        /// </summary>
        public void RefreshData()
        {
            if (m_isGlobal)
            {
                ArgoManager.Instance.GetLeaderboardScores(Id, 0, SCORES_LENGTH, OnGetScores, OnGetScoresFail);
            }
            else
            {
                ArgoManager.Instance.GetFriendsLeaderboardScores(Id, 0, SCORES_LENGTH, OnGetScores, OnGetScoresFail);
            }
        }

        private void OnGetScores(Leaderboard a_leaderboard)
        {
            // A response without entries clears the board rather than keeping old rows.
            ScoreData = a_leaderboard.entries == null
                ? new PlayerScoreData[0]
                : Array.ConvertAll(a_leaderboard.entries, a_entry => new PlayerScoreData(a_entry));
        }

        /// <summary>
        /// On failure the previous ScoreData is kept; only a warning is logged.
        /// </summary>
        private void OnGetScoresFail(HTTPResponse a_response)
        {
            Debug.LogWarning("LeaderboardData.RefreshData() failed for " + Id + ": " + a_response.statusCode);
        }
    }
}
