/*
 * Wraps Cognito credentials and Cognito Sync around a single "PlayerInfo" dataset. Init builds a
 * sync manager, opens the dataset, attaches handlers, optionally wipes local data and then starts
 * a sync. The first successful sync after each Init raises OnInitComplete once. Dataset callbacks
 * are re-raised as this class's events, and conflicts are settled in favour of the remote copy.
 * save, sync and logout rely on playerInfo and syncManager, which only initialize sets.
 */
using System.Collections.Generic;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using ZALVOTEC.Utils.Debugging;

namespace Normeno.SDK.Argo.Auth {
    public delegate void SyncSuccess(object sender, SyncSuccessEventArgs e);
    public delegate void SyncFailure(object sender, SyncFailureEventArgs e);
    /// <summary>
    /// Receives null when the dataset is deleted, and the merged dataset names on a merge.
    /// </summary>
    public delegate void DatasetResult(List<string> datasetNames);
    /// <summary>
    /// Receives the conflicts after they have already been resolved with remote records.
    /// </summary>
    public delegate void SyncError(List<SyncConflict> conflicts);

    public class CognitoAdapter {
        private const string DEFAULT_DATASET = "PlayerInfo";

        public System.Action OnInitComplete;

        private Dataset playerInfo;
        private RegionEndpoint region;
        private CognitoAWSCredentials cognitoCredentials;
        private CognitoSyncManager syncManager;

        public event SyncSuccess OnSyncSuccess;
        public event SyncFailure OnSyncFailure;
        public event DatasetResult OnDatasetChange;
        public event SyncError OnSyncConflict;

        /// <summary>
        /// Cleared by Init and set by the first HandleSyncSuccess, which limits OnInitComplete to
        /// once per Init.
        /// </summary>
        private bool isInitialised = false;

        public CognitoAdapter(RegionEndpoint region, CognitoAWSCredentials cognitoCredentials) {
            this.region = region;
            this.cognitoCredentials = cognitoCredentials;
        }

        /// <summary>
        /// A repeat call builds a new sync manager and dataset and attaches the handlers to the new
        /// dataset.
        /// </summary>
        public void Init(bool wipeCognitoCache = false) {
            this.isInitialised = false;
            initialize(wipeCognitoCache);
        }

        public void save(Dictionary<string, string> dictionary = null) {
            Logger.Log("CognitoAdapter (save)", "ADAPTER SAVE", Logger.LogLevel.VERBOSE);
            if ( dictionary != null) {
				// Values are written to the dataset and reach the service only on the next sync().
				// A null dictionary does nothing.
				playerInfo.PutAll(dictionary);

            }
        }

        public void sync() {
            Logger.Log("CognitoAdapter (sync)", "ADAPTER SYNC", Logger.LogLevel.INTERNAL_FLOW);
            // The outcome is not returned; it arrives through the dataset's success and failure
            // handlers.
            playerInfo.SynchronizeAsync(null);
        }

        public void logout() {
            Logger.Log("CognitoAdapter (logout)" ,"ADAPTER LOGOUT", Logger.LogLevel.VERBOSE);
            // Clears the sync manager's local data but leaves the logins on the credentials
            // untouched.
            syncManager.WipeData();
        }

        public void addToken(string providerName, string tokenString) {
            // Exceptions are logged and not rethrown, so the caller gets no signal of failure.
            try {
                this.cognitoCredentials.AddLogin(providerName, tokenString);
            }
            catch (System.Exception e) {
                Logger.Error("CognitoAdapter (addToken)", e.Message , Logger.LogLevel.ERRORS);
            }
        }
		
        public void removeToken(string providerName) {
            try {
                this.cognitoCredentials.RemoveLogin(providerName);
            }
            catch (System.Exception e) {
                Logger.Error("CognitoAdapter (removeToken)",e.Message , Logger.LogLevel.ERRORS);
            }
        }

        public void GetCredentials(System.Action<ImmutableCredentials> onSuccess) {
            // Fetches asynchronously and passes the result's Response to onSuccess later.
            cognitoCredentials.GetCredentialsAsync((result) => {
                if (onSuccess != null) {
                    onSuccess(result.Response);
                }
            }, null);
        }

        //HELPERS
        protected void initialize(bool wipeCognitoCache) {
            Logger.Log("CognitoAdapter (initialize)", "Initialize Cognito Adapter", Logger.LogLevel.INTERNAL_FLOW);
            syncManager = new CognitoSyncManager(cognitoCredentials, new AmazonCognitoSyncConfig {
                RegionEndpoint = region,
            });
            playerInfo = syncManager.OpenOrCreateDataset(DEFAULT_DATASET);

            addPlayerInfoEventListeners();

            // Wiping happens after the listeners are attached and before the first sync, so that
            // sync starts from empty local data.
            if ( wipeCognitoCache ) {
                logout();
            }

            // The success of this sync is what completes initialisation through HandleSyncSuccess.
            sync();
        }

        protected void addPlayerInfoEventListeners() {
            // Success and failure use += to add handlers. The other three assign with =, replacing
            // any delegate already set on those dataset properties.
            playerInfo.OnSyncSuccess += HandleSyncSuccess;
            playerInfo.OnSyncFailure += HandleSyncFailure;
            playerInfo.OnSyncConflict = HandleSyncConflict;
            playerInfo.OnDatasetMerged = HandleDatasetMerged;
            playerInfo.OnDatasetDeleted = HandleDatasetDeleted;
        }

        bool HandleDatasetDeleted(Dataset dataset) {
            Logger.Log("CognitoAdapter (HandleDatasetDeleted)", "PlayerInfo Dataset has been deleted", Logger.LogLevel.VERBOSE);
            if (OnDatasetChange != null) {
                OnDatasetChange(null);
            }
            return true;
        }
        
        public bool HandleDatasetMerged(Dataset dataset, List<string> datasetNames) {
            Logger.Log("CognitoAdapter (HandleDatasetMerged)", "PlayerInfo Dataset has been merged", Logger.LogLevel.VERBOSE);
            if (OnDatasetChange != null) {
                OnDatasetChange(datasetNames);
            }
            return true;
        }
        
        bool HandleSyncConflict(Dataset dataset, List<SyncConflict> conflicts) {
            Logger.Log("CognitoAdapter (HandleSyncConflict)", "Sync conflict", Logger.LogLevel.VERBOSE);
            var resolved = new List<Record>();
            foreach (var conflict in conflicts) {
                Logger.Log("CognitoAdapter (HandleSyncConflict)", "conflict: " + conflict.Key , Logger.LogLevel.VERBOSE);
                // Every conflicting key keeps the remote value. For example, local score 5 against
                // remote score 3 ends as 3.
                resolved.Add(conflict.ResolveWithRemoteRecord());
            }

            // Resolution happens before listeners are notified, so they see an already-settled
            // list.
            dataset.Resolve(resolved);
            if (OnSyncConflict != null) {
                OnSyncConflict(conflicts);
            }
            return true;
        }

        void HandleSyncSuccess(object sender, SyncSuccessEventArgs e) {
            // Only the first success after Init raises OnInitComplete; later syncs are just
            // forwarded.
            if (!isInitialised) {
                Logger.Log("CognitoAdapter (HandleSyncSuccess)", "On init complete", Logger.LogLevel.INTERNAL_FLOW);
                if (OnInitComplete != null) {
                    OnInitComplete();
                }
                isInitialised = true;
            }

            if (OnSyncSuccess != null) {
                OnSyncSuccess(sender, e);
            }
        }

        void HandleSyncFailure(object sender, SyncFailureEventArgs e) {
            Logger.Log("CognitoAdapter (HandleSyncConflict)", "Sync failed for dataset PlayerInfo", Logger.LogLevel.ERRORS);
            Logger.Error("CognitoAdapter (HandleSyncConflict)", e.Exception.Message , Logger.LogLevel.ERRORS);

            if (OnSyncFailure != null) {
                OnSyncFailure(sender, e);
            }
        }
    }
}
