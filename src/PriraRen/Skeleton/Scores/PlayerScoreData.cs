using Normeno.SDK.Argo.Models;

namespace PriraRen.Skeleton.Scores
{
    /// <summary>
    /// One row of a leaderboard.
    /// </summary>
    public class PlayerScoreData
    {
        public readonly string m_name;
        public readonly float m_score;

        /// <summary>
        /// Copies name and score once; the row does not follow later changes to the entry.
        /// </summary>
        public PlayerScoreData(LeaderboardEntry a_entry)
        {
            m_name = a_entry.name;
            m_score = a_entry.score;
        }
    }
}
