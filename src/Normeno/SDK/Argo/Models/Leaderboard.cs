using System;

using UnityEngine;

using ZALVOTEC.Models;

namespace Normeno.SDK.Argo.Models
{
    [Serializable]
    public class Leaderboard : BaseModel
    {

        public LeaderboardEntry[] entries;
        public string leaderboardId;
        public int startIndex;
        public LeaderboardEntry[] userScore;

        public Leaderboard()
        {
            
        }
    }

    /// <summary>
    /// Leaderboard entry - serialized entry for each leaderboard position 
    /// </summary>
    [Serializable]
    public class LeaderboardEntry : BaseModel
    {
        public string imageUrl;
        public string name;
        public int position;
        public float score;
        public string facebookId;

        /// <summary>
        /// The value is stored as a string because JsonUtility cannot deserialize DateTime. The
        /// getter parses it on every access and throws on a malformed value.
        /// </summary>
        [SerializeField]
        private string updatedAt;
        public DateTime UpdatedAt
        {
            get { return Convert.ToDateTime(updatedAt); }
        }

        public LeaderboardEntry()
        {
            
        }
    }

    /// <summary>
    /// Leaderboard config payload retrieved from the server.
    /// 
    /// Information such as a Leaderboard's date + score types + leaderboard Id are defined here.
    /// </summary>
    [Serializable]
    public class LeaderboardConfig : BaseModel
    {
        public string dateType;

        /// <summary>
        /// The start and end times are also kept as strings and parsed on each access.
        /// </summary>
        [SerializeField]
        private string startTime;
        public DateTime StartTime
        {
            get { return Convert.ToDateTime(startTime); }
        }

        [SerializeField]
        private string endTime;
        public DateTime EndTime
        {
            get { return Convert.ToDateTime(endTime); }
        }

        public string leaderboardId;
        public string scoreType;

        public LeaderboardConfig()
        {
            
        }
    }

    /// <summary>
    /// Leaderboard request model - defines options when taking a snapshot of a leaderboard.
    /// For example, we can define how many scores to request, how many user scores returned, what index to start from etc.
    /// </summary>
    [Serializable]
    public class LeaderboardRequest : BaseModel
    {
        /// <summary>
        /// These values are formatted directly into the scores query string.
        /// </summary>
        public string leaderboardId;
        public int length;
        public int startIndex;
        public int userRange;

        public LeaderboardRequest()
        { }
    }

    /// <summary>
    /// Payload to save the score - schema based
    /// </summary>
    [Serializable]
    public class SaveScoreRequest : BaseModel
    {
        public string[] leaderboardIds;
        public float score;

        public SaveScoreRequest()
        { }

    }


}
