namespace PriraRen.Skeleton.Scores
{
    /// <summary>
    /// UNINITIALISED is first, so it is the default value.
    /// </summary>
    public enum LeaderboardStatusEnum
    {
        UNINITIALISED,
        LOADING,
        COMPLETE,
        FAILED
    }
}
