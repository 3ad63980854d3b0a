using System;
using ZALVOTEC.Models;

namespace Normeno.SDK.Argo.Models
{

    /// <summary>
    /// Player reward.
    /// </summary>
    [Serializable]
    public class PlayerReward : BaseModel
    {
        /// <summary>
        /// The reward identifier.
        /// </summary>
        public string rewardId;

        /// <summary>
        /// Name of the item - This is a non-unique name.
        /// </summary>
        public string itemName;

        /// <summary>
        /// The version of the configuration file in the Argo remote store.
        /// </summary>
        public string version;

        /// <summary>
        /// The start date the reward is active.
        /// </summary>
        public string startDate;

        /// <summary>
        /// Expiry date of the reward.
        /// </summary>
        public string endDate;

        /// <summary>
        /// Reward items which include in-game currency and other items of value.
        /// </summary>
        public RewardItem[] gameItems;
    }

    /// <summary>
    /// Reward item.
    /// </summary>
    [Serializable]
    public class RewardItem : BaseModel
    {
        /// <summary>
        /// The in-game item identifier.
        /// </summary>
        public string m_itemId;

        /// <summary>
        /// The quantity of the item to issue.
        /// </summary>
        public int m_quantity;
    }

    /// <summary>
    /// Request player reward - this executes a server-side transaction logging and validation.
    /// </summary>
    [Serializable]
    public class RequestPlayerReward : BaseModel
    {
        /// <summary>
        /// The reward unique ID.
        /// </summary>
        public string rewardId;

        /// <summary>
        /// Validation data.
        /// </summary>
        public string validationData;
    }

}
