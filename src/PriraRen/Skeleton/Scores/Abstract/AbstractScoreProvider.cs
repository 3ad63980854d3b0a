namespace PriraRen.Skeleton.Scores.Abstract
{
    /// <summary>
    /// A source of leaderboards: takes the player's scores and serves each board's scores by type.
    /// </summary>
    public abstract class AbstractScoreProvider
    {
        public abstract void Init();
        public abstract void LogScore(int a_score);
        public abstract LeaderboardData GetLeaderboardData(ScoreTypeEnum a_scoreType);
        public abstract PlayerScoreData[] GetScoreData(ScoreTypeEnum a_scoreType);
    }
}
