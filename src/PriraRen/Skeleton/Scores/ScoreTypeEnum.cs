namespace PriraRen.Skeleton.Scores
{
    /// <summary>
    /// WEEKLY is first, so an unset value reads as WEEKLY.
    /// </summary>
    public enum ScoreTypeEnum
    {
        WEEKLY,
        FRIENDS
    }
}
