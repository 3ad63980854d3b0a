/*
 * Turns marketing rewards from the Argo service into bundled game items that the player receives.
 * Dynamic link data triggers a reward request. When that succeeds, the manager fetches the
 * player's pending rewards, claims each one, and on each successful claim builds a
 * MarketingRewardItem and pushes it through the game item purchase flow, showing a popup. Fetches
 * also happen from Update, when a flag raised by startup completion or an Argo data change meets a
 * USER_SYNCED connection state. Failure status codes are matched against PlayerRewardResponseCodes
 * to choose log messages and popups.
 */
using ZALVOTEC.Models;
using Normeno.SDK.Argo.Models;
using DalmeTor.StartUp;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Analytics;
using PriraRen.Skeleton.Argo;
using UnityEngine;

namespace IxvoVia.PlayerRewards
{
    /// <summary>
    /// RPR - Marketing receipt from game play
    /// </summary>
    public class MarketingRewardItem : SCConsumableGameItem
    {
        public MarketingRewardItem() { }
        /// <summary>
        /// Chains to the name constructor first, so name, value and type are set before each given
        /// item is added as one bundle entry.
        /// </summary>
        public MarketingRewardItem(string a_itemName, GCGameItemBase[] a_bundledItem) : this(a_itemName)
        {
            foreach (GCGameItemBase bundleItem in a_bundledItem)
            {
                AddBundledItem(bundleItem);
            }
        }
        /// <summary>
        /// Appending string.Empty turns the runtime Type into its full name, for example
        /// "IxvoVia.PlayerRewards.MarketingRewardItem".
        /// </summary>
        public MarketingRewardItem(string a_itemName) : base()
        {
            m_editorName = a_itemName;
            m_value = 0;
            m_itemType = GetType() + string.Empty;
        }

        #region Properties
        public override string EditorItemTypeName
        {
            get
            {
                return "Marketing Reward Item";
            }
        }
        #endregion

        #region Methods        
        /// <summary>
        /// Creates the list on first use and adds one entry holding the item's ID, which means a
        /// quantity of one.
        /// </summary>
        public void AddBundledItem(GCGameItemBase a_bundledItem)
        {
            if (m_bundledItemsData == null)
            {
                m_bundledItemsData = new System.Collections.Generic.List<GCGameItemBase.BundledItemData>();
            }
            m_bundledItemsData.Add(new BundledItemData(a_bundledItem.ID));
        }
        /// <summary>
        /// A quantity becomes repeated entries. Quantity 3 adds three entries with the same ID.
        /// Zero or a negative quantity adds nothing, but the list is still created.
        /// </summary>
        public void AddBundledItem(string a_bundledItemID, int a_quantity)
        {
            if (m_bundledItemsData == null)
            {
                m_bundledItemsData = new System.Collections.Generic.List<GCGameItemBase.BundledItemData>();
            }
            for (int i = 0; i < a_quantity; i++)
            {
                m_bundledItemsData.Add(new BundledItemData(a_bundledItemID));
            }
        }
        #endregion
    }
    /// <summary>
    /// RPR - Response codes for marketing rewards
    /// </summary>
    public class PlayerRewardResponseCodes
    {
        /// <summary>
        /// 409 applies to the request step and 410 to the claim step, so the two "already claimed"
        /// cases are checked in different failure handlers.
        /// </summary>
        public const int REQUEST_REWARD_NOT_FOUND = 404;
        public const int REQUEST_REWARD_ALREADY_CLAIMED = 409;
        public const int REQUEST_REWARD_EXPIRED = 406;
        public const int CLAIM_REWARD_ALREADY_CLAIMED = 410;        

    }
	/// <summary>
	/// RPR - Reward game play manager, handles checking pending wafers, submitting valid codes, and ensuring they are only processed once
	/// </summary>
	public class PlayerRewardManager : MonoBehaviour
    {
        [SerializeField]
        GCStartUpManager m_startupManager;
        /// <summary>
        /// Shows the already-claimed, expired and new-reward popups.
        /// </summary>
        [SerializeField]
        PlayerRewardPopupHandler m_playerRewardPopupHandler;        

        /// <summary>
        /// Raised by callbacks and cleared by Update after one fetch.
        /// </summary>
        bool m_readyToFetchRewards = false;

        #region MonoBehaviour            

        /// <summary>
        /// Both an Argo data change and startup completion only raise the flag. The actual fetch
        /// waits for Update to see a synced connection.
        /// </summary>
        private void Start()
        {
            ArgoManager.RegisterOnDataChangedCallback(SetReadyToFetchRewards);
            m_startupManager.m_OnStartupFinished += SetReadyToFetchRewards;
        }

        private void SetReadyToFetchRewards()
        {
            m_readyToFetchRewards = true;            
        }
        
        /// <summary>
        /// Receives reward id and optional permission data from dynamic link component
        /// </summary>
        /// <param name="a_requestDataID"></param>
        /// <param name="a_permissionData"></param>
        public void ReceiveDynamicLinkData(string a_requestDataID, params object[] a_permissionData)
        {
            string permissionData = null;
            if (a_permissionData != null && a_permissionData.Length > 0)
            {
                // Only the first extra argument is used. It is cast to string, so a non-string
                // value throws InvalidCastException and a null element gives null.
                permissionData = (string)a_permissionData[0];
            }
            RequestReward(a_requestDataID, permissionData);
        }

        private void RequestReward(string a_id, string a_permissionData = null)
        {
            RequestPlayerReward request = new RequestPlayerReward();
            // The validation data may be null when the link carried no permission data.
            request.validationData = a_permissionData;
            request.rewardId = a_id;

            ArgoManager.Instance.RequestReward(request, OnArgoRequestRewardResponse_Success, OnArgoRequestRewardResponse_Failed);
        }

        /// <summary>
        /// The response body is ignored. Success triggers a full fetch of pending rewards, which is
        /// how the requested reward gets claimed.
        /// </summary>
        public void OnArgoRequestRewardResponse_Success(string a_response)
        {
            GetRewards();
        }      

        public void OnArgoRequestRewardResponse_Failed(HTTPResponse a_response)
        {
            // A 404 is only logged, with no popup. Any status code not listed here produces
            // nothing at all.
            if (a_response.statusCode == PlayerRewardResponseCodes.REQUEST_REWARD_NOT_FOUND)
            {
                Debug.LogError("PlayerRewardManager - RequestReward: Reward ID not found in rewards_table");       
            }
            else if (a_response.statusCode == PlayerRewardResponseCodes.REQUEST_REWARD_ALREADY_CLAIMED)
            {
                Debug.LogError("PlayerRewardManager - RequestReward: Reward already claimed");
                m_playerRewardPopupHandler.CallAlreadyClaimedPopup();
            }
            else if (a_response.statusCode == PlayerRewardResponseCodes.REQUEST_REWARD_EXPIRED)
            {
                Debug.LogError("PlayerRewardManager - RequestReward: Reward no longer valid");
                m_playerRewardPopupHandler.CallExpiredRewardPopup();
            }
        }

        public void GetRewards()
        {
            ArgoManager.Instance.GetRewards(OnArgoGetRewardsResponse_Success, OnArgoGetRewardsResponse_Failed);
        }

        public void OnArgoGetRewardsResponse_Success(PlayerReward[] a_rewards)
        {
            // Each reward is claimed with its own request, and an empty array does nothing.
            foreach (PlayerReward argoRewardItem in a_rewards)
            {
                ClaimReward(argoRewardItem);
            }
        }

        public void OnArgoGetRewardsResponse_Failed(HTTPResponse a_response)
        {
            Debug.LogError("PlayerRewardManager - GetRewards: failed with status " + a_response.statusCode);
        }

        private void ClaimReward(PlayerReward a_argoRewardItem)
        {
            // The lambda captures this reward, so a successful claim builds the bundle item for
            // the same reward. The response string is ignored.
            ArgoManager.Instance.ClaimReward(a_argoRewardItem, (string a_response) => { CreateMarketingBundleItem(a_argoRewardItem); }, OnArgoClaimRewardResponse_Failed);
        }
        
        public void CreateMarketingBundleItem(PlayerReward a_rewardItem)
        {
            MarketingRewardItem newRewardBundleItem = new MarketingRewardItem(a_rewardItem.itemName);
            // For example, a reward with item A × 2 and item B × 1 produces the bundle entries A,
            // A, B.
            foreach (RewardItem item in a_rewardItem.gameItems)
            {
                newRewardBundleItem.AddBundledItem(item.m_itemId, item.m_quantity);
            }

            // The bundle is passed to PurchaseItem with a final argument of 1. The callback
            // reports whether the purchase went through.
            GameManager.Instance.GameItemConfig.PurchaseItem(newRewardBundleItem, (bool a_status) =>
            {
                if(a_status)
                {
                    Debug.Log("Purchased: " + newRewardBundleItem.EditorName);
                    // The new-reward popup appears only after a successful purchase. A failed
                    // purchase is only logged.
                    m_playerRewardPopupHandler.CallNewRewardPopup(newRewardBundleItem);
                }
                else
                {
                    Debug.Log("Purchase failed for: " + newRewardBundleItem.EditorName);
                }
            },1);
        }


        public void OnArgoClaimRewardResponse_Failed(HTTPResponse a_response)
        {
            // Only the 410 code is handled. Any other failure status from the claim step passes
            // silently.
            if (a_response.statusCode == PlayerRewardResponseCodes.CLAIM_REWARD_ALREADY_CLAIMED)
            {
                Debug.LogError("PlayerRewardManager - ClaimReward: Reward already claimed");
                m_playerRewardPopupHandler.CallAlreadyClaimedPopup();
            }
        }

        public void Update()
        {
            // While the connection is not synced, the flag stays raised and the check is repeated
            // every frame.
            if (m_readyToFetchRewards && CheckArgoState())
            {
                // Clearing the flag right after the call means each signal produces at most one
                // fetch.
                GetRewards();
                // Stop flag until next notification
                m_readyToFetchRewards = false;
            }
        }

        bool CheckArgoState()
        {
            // The listed states and default share one branch, so any state other than USER_SYNCED,
            // including any state not listed, returns false.
            switch (ArgoManager.Instance.CurrentConnectionState)
            {
                case ArgoManager.ConnectionState.AWAITING_CONNECTION:
                case ArgoManager.ConnectionState.USER_SYNC_REQUIRED:
                case ArgoManager.ConnectionState.CONNECTION_FAILED:
                case ArgoManager.ConnectionState.FETCH_USER_DATA:
                case ArgoManager.ConnectionState.AWAITING_USER_DATA:
                case ArgoManager.ConnectionState.GET_USER_DATA_FAILED:
                case ArgoManager.ConnectionState.SAVE_USER_DATA_FAILED:
                case ArgoManager.ConnectionState.SAVING_TO_ARGO:
                default:
                    return false;
                case ArgoManager.ConnectionState.USER_SYNCED:
                    return true;
            }
        }

        #endregion
    }
}
