/*
 * Wraps the Argo SDK as a boot step. It initialises the SDK, tracks a connection state, keeps the
 * user's save data in step between the device and the cloud, and forwards leaderboard, S3,
 * purchase and reward calls. Boot finishes when the SDK reports ready, when it fails (unless an
 * invalid version was reported), or at once when offline. SyncDataWithArgo drives a state machine:
 * it requests FETCH_USER_DATA, Update turns that into one cloud fetch, and SyncData weighs the
 * stored save time and dirty flag against the cloud copy. From that it uploads, downloads, or
 * raises USER_SYNC_REQUIRED, which ResolveConflictToCloud and ResolveConflictToLocal settle. Every
 * DataFactory save marks local data dirty, and purchases made before connection are queued until
 * the platform is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Normeno.SDK.Argo;
using ZALVOTEC.Models;
using Normeno.SDK.Argo.Models;
using Normeno.SDK.Argo.Unity;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Normeno.SDK.Argo.Auth;
using Firebase.Analytics;
using PriraRen.ArgoConfig;
using PriraRen.NetworkManager;

namespace PriraRen.Skeleton.Argo
{
    [RequireComponent(typeof(Amazon.UnityInitializer))]
    [RequireComponent(typeof(ArgoUnitySDK))]
    public class ArgoManager : AbstractBootInstance
    {
        /// <summary>
        /// AWAITING_CONNECTION and CONNECTION_FAILED disable leaderboard calls and queue purchases.
        /// FETCH_USER_DATA is a request that Update consumes to start a single fetch.
        /// </summary>
        public enum ConnectionState
        {
            AWAITING_CONNECTION,
            CONNECTED,
            USER_SYNC_REQUIRED,
            USER_SYNCED,
            CONNECTION_FAILED,
            FETCH_USER_DATA,
            AWAITING_USER_DATA,
            GET_USER_DATA_FAILED,
            SAVE_USER_DATA_FAILED,
            SAVING_TO_ARGO
        }
        
        /// <summary>
        /// Picks which copy wins in ResolveDataConflict: uploading local data, or applying the
        /// fetched cloud user.
        /// </summary>
        public enum ConflictResolutionState
        {
            USE_LOCAL,
            USE_CLOUD
        }

        /// <summary>
        /// Name of the DataFactory file holding the persisted ArgoManagerState.
        /// </summary>
        private readonly string m_argoManagerStateDataFactoryFileName = "ArgoManagerStateDataFactory";

        [SerializeField]
        private ArgoUnitySDK m_argo;
        [SerializeField]
        private ArgoFacebookHelper m_argoFacebookHelper;
        /// <summary>
        /// Rebuilt from local data before each upload. MarkAsUserDataConflict also fills it with
        /// local data for comparison with CloudUser.
        /// </summary>
        private UserV3 m_currentUser;
        /// <summary>
        /// Null until the first successful fetch, which is why LastCloudDataSaveTime falls back to
        /// a default DateTime.
        /// </summary>
        private UserV3 m_cloudUser;
        /// <summary>
        /// Assigned in OnPlatformReady. Facebook paths read it only after connection, since
        /// OnFacebookAuth returns early before then.
        /// </summary>
        private Dictionary<ArgoAuthFacade.Providers, string> m_currentProviders;
        private DataFactory<ArgoManagerState> m_argoManagerStateDataFactory;
        /// <summary>
        /// Static so listeners can register before Instance exists.
        /// </summary>
        private static Action m_onUserDataSyncRequired;
        private static Action m_onDataChanged = null;
        [SerializeField]
        private AbstractArgoDataHelper m_argoDataHelper;

        public static ArgoManager Instance
        {
            get;
            private set;
        }

        public UserV3 CurrentUser
        {
            get { return m_currentUser; }
        }

        public UserV3 CloudUser
        {
            get { return m_cloudUser; }
        }

        public DateTime LastLocalDataSavedToArgoTime
        {
            get
            {
                return m_argoManagerStateDataFactory.Data != null
                    ? m_argoManagerStateDataFactory.Data.m_lastSaveDateTime
                    : new DateTime();
            }
        }

        public DateTime LastCloudDataSaveTime
        {
            get
            {
                return m_cloudUser != null
                    ? m_cloudUser.UpdatedAt
                    : new DateTime();
            }
        }

        public string GetNewsletterUrl()
        {
            if (m_argo != null)
            {
                return m_argo.GetNewsletterUrl();
            }

            return string.Empty;
        }

        public ConnectionState CurrentConnectionState { get; private set; }

        public Action m_onInvalidVersion;
        public Action m_onForceUpdate;
        public Action m_onUpdateAvailable;
        public Action m_onUpdateIdentifyConflict;
        public Action<Dictionary<ArgoAuthFacade.Providers, string>> m_onSocialProvidersUpdated = null;
        /// <summary>
        /// Created on first use by ValidatePurchase. TryValidateQueuedReceiptValidations sends and
        /// empties it.
        /// </summary>
        public List<QueuedReceiptValidation> m_queuedReceiptValidations;
        [SerializeField] private bool m_editorForceUpdate;
        /// <summary>
        /// Once set, a later init failure leaves boot unfinished.
        /// </summary>
        private bool m_invalidVersion;
        /// <summary>
        /// Cleared when an upload starts and set by SetDataDirty. OnSaveUserData uses it to tell
        /// whether local data changed while the upload was in flight.
        /// </summary>
        private bool m_dataSavedDuringUpload;

        /// <summary>
        /// A late registrant is called immediately if a conflict is already pending, so it doesn't
        /// miss the earlier notification. Only the new callback runs.
        /// </summary>
        public static void RegisterOnUserSyncRequiredCallback(Action a_callback)
        {
            m_onUserDataSyncRequired += a_callback;

            if (Instance != null && Instance.CurrentConnectionState == ConnectionState.USER_SYNC_REQUIRED)
            {
                a_callback();
            }
        }

        public static void RegisterOnDataChangedCallback(Action a_callback)
        {
            m_onDataChanged += a_callback;
        }

        /// <summary>
        /// Instance is set here rather than in Init, so static helpers and registrations can reach
        /// the manager earlier. The redundant-data check runs before Init, which later reads
        /// ArgoRedundantDataCheck.ShouldClearCache.
        /// </summary>
        private void Awake()
        {
            ArgoRedundantDataCheck.CheckForRedundantData();
            CurrentConnectionState = ConnectionState.AWAITING_CONNECTION;
            Instance = this;
        }

        private void Update()
        {
            if (CurrentConnectionState == ConnectionState.FETCH_USER_DATA)
            {
                // The state moves off FETCH_USER_DATA before the fetch starts. This gives exactly
                // one fetch per request, and a callback that fires during the call can't be
                // overwritten by this assignment.
                CurrentConnectionState = ConnectionState.AWAITING_USER_DATA;
                FetchCloudUserData();
            }
        }

        public override void Init()
        {
            m_currentUser = new UserV3();
            // State is loaded before the save listener is added, because SetDataDirty writes into
            // the state factory.
            LoadState();

            DataFactoryEventHelper.AddListenerOnSave(SetDataDirty);

            if (m_argoDataHelper == null)
            {
                // Without a data helper the SDK is never initialised and no events are hooked, so
                // the state stays AWAITING_CONNECTION: leaderboards are refused and purchases are
                // queued.
                return;
            }

            CurrentConnectionState = ConnectionState.AWAITING_CONNECTION;

            m_argo.OnInitComplete += OnPlatformReady;
            m_argo.onInitFailed += OnInitFailed;
            m_argo.OnInvalidVersion += OnInvalidVersion;
            m_argo.OnForceUpdate += OnForceUpdate;
            m_argo.OnUpdateAvailable += OnUpdateAvailable;

            m_argoFacebookHelper.RegisterWithFacebook(OnFacebookAuth);

            InitArgo();
        }

        private void InitArgo()
        {
            if (NetworkManager.NetworkManager.Instance.InternetAvailable())
            {
                m_argo.Init(WipeCognitoIdOnInit());
            }
            else
            {
                // Offline, boot finishes with the state still AWAITING_CONNECTION, and no later
                // initialisation is attempted here.
                IsBootFinished = true;
            }
        }

        private bool WipeCognitoIdOnInit()
        {
            // True only when no cloud save has ever succeeded and the redundant-data check asks
            // for the cache to be cleared.
            return !m_argoManagerStateDataFactory.Data.m_initialSaveComplete && ArgoRedundantDataCheck.ShouldClearCache;
        }

        private void OnForceUpdate()
        {
            //live version of app is out of date not supported by Argo

            if (m_onForceUpdate != null)
            {
                m_onForceUpdate();
            }
        }

        private void OnInvalidVersion()
        {
            m_invalidVersion = true;

            if (m_onInvalidVersion != null)
            {
                m_onInvalidVersion();
            }
        }

        private void OnUpdateAvailable()
        {
            if (m_onUpdateAvailable != null)
            {
                m_onUpdateAvailable();
            }
        }

        private void OnFacebookAuth(string a_token)
        {
            // Tokens that arrive before the SDK connects are ignored.
            if (CurrentConnectionState == ConnectionState.AWAITING_CONNECTION 
                || CurrentConnectionState == ConnectionState.CONNECTION_FAILED)
            {
                return;
            }

            // Logs in only when Facebook isn't already among the linked providers.
            if (!m_currentProviders.ContainsKey(ArgoAuthFacade.Providers.facebook))
            {
                m_argo.Login(ArgoAuthFacade.Providers.facebook, a_token, OnSocialLoginSuccess,
                    OnSocialLoginFailure);
            }
        }

        private void OnSocialLoginFailure(HTTPResponse a_response)
        {
        }

        private void OnSocialLoginSuccess(ArgoAuthFacade.LoginStatus a_loginStatus)
        {
            // Success and IdentityChange both record Facebook as a provider. IdentityChange also
            // marks the save data out of sync. TokenExpired does nothing.
            switch (a_loginStatus)
            {
                case ArgoAuthFacade.LoginStatus.Success:
                    UpdateProvidersWithFacebook();
                    break;
                case ArgoAuthFacade.LoginStatus.IdentityChange:
                    UpdateProvidersWithFacebook();
                    OnIdentityChanged();
                    break;
                case ArgoAuthFacade.LoginStatus.IdentityConflict:
                    if (m_onUpdateIdentifyConflict != null)
                    {
                        m_onUpdateIdentifyConflict();
                    }
                    break;
                case ArgoAuthFacade.LoginStatus.TokenExpired:
                    break;
            }
        }

        private void UpdateProvidersWithFacebook()
        {
            Dictionary<ArgoAuthFacade.Providers, string> updatedProviders = new Dictionary<ArgoAuthFacade.Providers, string>();
            updatedProviders.Add(ArgoAuthFacade.Providers.facebook, String.Empty);
            
            UpdateSocialProviders(updatedProviders);
        }

        /// <summary>
        /// Local updates are reduced to providers missing from m_currentProviders. For example,
        /// with Facebook already linked, an update containing only Facebook reaches the listener as
        /// an empty dictionary. Cloud updates pass through whole, and m_currentProviders itself is
        /// not changed here.
        /// </summary>
        private void UpdateSocialProviders(Dictionary<ArgoAuthFacade.Providers, string> a_updatedProviders, bool a_localyUpdated = true)
        {
            if (a_localyUpdated)
            {
                //a onScoialProvidersUpdated callback is only call when there is a meaningfull new provider to action, only want new providers
                Dictionary<ArgoAuthFacade.Providers, string> newProviders =
                    new Dictionary<ArgoAuthFacade.Providers, string>();

                //setup dictionary
                foreach (KeyValuePair<ArgoAuthFacade.Providers, string> updatedProvider in a_updatedProviders)
                {
                    if (!m_currentProviders.ContainsKey(updatedProvider.Key))
                    {
                        newProviders.Add(updatedProvider.Key, updatedProvider.Value);
                    }
                }

                if (m_onSocialProvidersUpdated != null)
                {
                    m_onSocialProvidersUpdated(newProviders);
                }
            }
            else if (m_onSocialProvidersUpdated != null)
            {
                m_onSocialProvidersUpdated(a_updatedProviders);
            }
        }

        private void OnInitFailed()
        {
            CurrentConnectionState = ConnectionState.CONNECTION_FAILED;

            // When OnInvalidVersion fired first, boot is left unfinished.
            if (!m_invalidVersion)
            {
                IsBootFinished = true;
            }
        }

        private bool LeaderboardsAccessible()
        {
            // Any state after a successful init counts, including syncing and failed fetch or save
            // states.
            return CurrentConnectionState != ConnectionState.AWAITING_CONNECTION 
                && CurrentConnectionState != ConnectionState.CONNECTION_FAILED;
        }

        public void GetLeaderboardScores(string a_leaderboardId, int a_startIndex, int a_length, ArgoUnitySDK.GetSuccessResponse<Leaderboard> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            if (!LeaderboardsAccessible())
            {
                return;
            }
            
            m_argo.GetLeaderboardScores(a_leaderboardId, a_startIndex, a_length, 5/*argo datacaching*/, a_onSuccess, a_onFailure);
        }

        public void GetFriendsLeaderboardScores(string a_leaderboardId, int a_startIndex, int a_length, ArgoUnitySDK.GetSuccessResponse<Leaderboard> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            if (!LeaderboardsAccessible())
            {
                return;
            }
            
            m_argo.GetFriendsLeaderboardScores(a_leaderboardId, a_startIndex, a_length, 5/*argo datacaching*/, a_onSuccess, a_onFailure);
        }

        //multiple entries, leaderboards can pick up the same score entry
        public void SaveLeaderboardScore(string[] a_leaderBoardList, float a_score, Action a_onSuccess = null,
            Action<HTTPResponse> a_onFailure = null)
        {
            if (!LeaderboardsAccessible())
            {
                return;
            }
            
            m_argo.SaveLeaderboardScore(a_leaderBoardList, a_score, a_onSuccess, a_onFailure);
        }

        public void GetLeaderboardConfig(ArgoUnitySDK.GetSuccessResponse<LeaderboardConfig[]> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            if (!LeaderboardsAccessible())
            {
                return;
            }
            
            m_argo.GetLeaderboardsConfig(a_onSuccess, a_onFailure);
        }

        public void GetFromS3(string a_path, string a_fileName, string a_fileExtension, Action<string> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            // Converts the SDK's string error into an HTTPResponse, so callers get the same
            // failure type as other calls.
            Action<string> l_onFailure = (a_error) =>
            {
                if (a_onFailure != null)
                {
                    a_onFailure(new HTTPResponse { body = a_error });
                }
            };

            // Without its boot config the SDK has no CDN to ask.
            if (m_argo.CurrentState != ArgoUnitySDK.State.INITIALISED)
            {
                // Reported through the failure callback rather than thrown, so
                // AbstractGameConfigHelper queues its retry.
                l_onFailure("Argo is not initialised");
                return;
            }

            m_argo.GetFromS3(a_path, a_fileName, a_fileExtension, a_onSuccess, l_onFailure);
        }

        private void OnPlatformReady(ArgoUnitySDK.APIStatus a_apiStatus,
            Dictionary<ArgoAuthFacade.Providers, string> a_providers)
        {
            IsBootFinished = true;

            // Providers are stored before the state becomes CONNECTED, so Facebook handlers that
            // pass the state check find them set.
            m_currentProviders = a_providers;
            // SyncDataWithArgo, called below, needs a connected state to act, so this assignment
            // must come first.
            CurrentConnectionState = ConnectionState.CONNECTED;

            FirebaseAnalytics.SetUserId(m_argo.GetUserId());

            SyncDataWithArgo();
            UpdateSocialProviders(a_providers, false);
            // Purchases queued before connection are sent from this coroutine.
            StartCoroutine(WaitToValidate());
        }

        private void OnIdentityChanged()
        {
            // Before the first cloud save nothing is marked; the next sync simply uploads local
            // data.
            if (m_argoManagerStateDataFactory.Data.m_initialSaveComplete)
            {
                //the argo ID has changed so mark the data as out of sync
                m_argoManagerStateDataFactory.Data.m_userIDOutOfSync = true;
                // Persisted so the conflict still comes up if the app restarts before the fetch.
                SaveState();
                SyncDataWithArgo();
            }
        }

        private void SaveUserDataArgo()
        {
            // The SAVING_TO_ARGO state stops SyncDataWithArgo from starting a second upload before
            // the first cloud save.
            CurrentConnectionState = ConnectionState.SAVING_TO_ARGO;
            m_dataSavedDuringUpload = false;

            // A fresh object is filled each time, so no fields carry over from an earlier upload
            // or conflict.
            m_currentUser = new UserV3();
            m_argoDataHelper.LoadLocalDataIntoUserObject(m_currentUser);

            m_argo.SaveUserData(m_currentUser, OnSaveUserData, OnFailSaveUserData);
        }

        private void FetchCloudUserData()
        {
            m_argo.GetUserData(OnGetUserData, OnFailGetUserData);
        }

        public static void TrySyncDataWithArgo()
        {
            if (Instance == null)
            {
                return;
            }
            
            Instance.SyncDataWithArgo();
        }

        public void SyncDataWithArgo()
        {
            if (!m_argo)
            {
                return;
            }

            // Until the first cloud save succeeds every sync uploads local data with no conflict
            // check, once connected and while no upload is running.
            if (m_argoManagerStateDataFactory.Data.m_initialSaveComplete)
            {
                // After the first cloud save a sync only queues a fetch from CONNECTED,
                // USER_SYNCED or GET_USER_DATA_FAILED. Requests in any other state are ignored.
                if (CurrentConnectionState == ConnectionState.CONNECTED 
                    || CurrentConnectionState == ConnectionState.USER_SYNCED || CurrentConnectionState == ConnectionState.GET_USER_DATA_FAILED)
                {
                    CurrentConnectionState = ConnectionState.FETCH_USER_DATA;
                }
            }
            else if (CurrentConnectionState != ConnectionState.AWAITING_CONNECTION
                && CurrentConnectionState != ConnectionState.CONNECTION_FAILED
                && CurrentConnectionState != ConnectionState.SAVING_TO_ARGO)
            {
                SaveUserDataArgo();
            }
        }

        private void OnGetUserData(UserV3 a_user)
        {
            m_cloudUser = a_user;

            // A changed identity always asks the user to choose, whatever the timestamps say.
            if (m_argoManagerStateDataFactory.Data.m_userIDOutOfSync)
            {
                MarkAsUserDataConflict();
            }
            else
            {
                SyncData();
            }
        }

        private void OnFailGetUserData(HTTPResponse a_response)
        {
            CurrentConnectionState = ConnectionState.GET_USER_DATA_FAILED;
        }

        private void OnSaveUserData(DateTime a_saveDateTime)
        {
            m_argoManagerStateDataFactory.Data.m_lastSaveDateTime = a_saveDateTime;
            // The millisecond timestamp is the value LoadState turns back into m_lastSaveDateTime
            // on the next launch.
            m_argoManagerStateDataFactory.Data.m_lastSaveTimestamp =
                DateManager.DateTimeToUnixTimestampMilliseconds(a_saveDateTime);

            if (!m_argoManagerStateDataFactory.Data.m_initialSaveComplete)
            {
                m_argoManagerStateDataFactory.Data.m_initialSaveComplete = true;
            }

            // FinishedSync clears the dirty flag, so re-marking must come after it, or a save made
            // during the upload would be lost from the flag.
            FinishedSync();
            // A local save made while this upload ran is not in it, so it stays to upload.
            if (m_dataSavedDuringUpload)
            {
                SetDataDirty();
            }

            CurrentConnectionState = ConnectionState.USER_SYNCED;
        }

        private void OnFailSaveUserData(HTTPResponse a_response)
        {
            CurrentConnectionState = ConnectionState.SAVE_USER_DATA_FAILED;
        }

        public void LogOut()
        {
            // Facebook is removed from the local provider list only when the SDK's logout callback
            // runs.
            m_argo.Logout(ArgoAuthFacade.Providers.facebook, () => m_currentProviders.Remove(ArgoAuthFacade.Providers.facebook));
        }

        private void LoadState()
        {
            m_argoManagerStateDataFactory = new DataFactory<ArgoManagerState>(m_argoManagerStateDataFactoryFileName);
            // The DateTime is rebuilt from the stored timestamp, so the timestamp is the value
            // that matters across launches.
            m_argoManagerStateDataFactory.Data.m_lastSaveDateTime =
                DateManager.UnixTimeStampMillisecondsToDateTime(m_argoManagerStateDataFactory.Data.m_lastSaveTimestamp);
        }

        private void SaveState()
        {
            m_argoManagerStateDataFactory.Save(false);
        }

        private void MarkAsUserDataConflict()
        {
            // Fills m_currentUser with local data, so listeners can show it next to CloudUser
            // before ResolveConflictToCloud or ResolveConflictToLocal is called.
            m_argoDataHelper.LoadLocalDataIntoUserObject(m_currentUser);
            
            CurrentConnectionState = ConnectionState.USER_SYNC_REQUIRED;
            if (m_onUserDataSyncRequired != null)
            {
                m_onUserDataSyncRequired();
            }
        }

        private void SyncData()
        {
            // Times that differ mean the cloud copy was saved elsewhere; dirty means local changes
            // haven't been uploaded. For example, a stored 10:00 against a cloud 10:05 with dirty
            // set raises a conflict, while the same times with dirty clear take the cloud copy.
            // Equal times with dirty set upload local data.
            if (DateTime.Compare(m_argoManagerStateDataFactory.Data.m_lastSaveDateTime, m_cloudUser.UpdatedAt) != 0)
            {
                if (m_argoManagerStateDataFactory.Data.m_dataDirty)
                {
                    MarkAsUserDataConflict();
                }
                else
                {
                    ResolveDataConflict(ConflictResolutionState.USE_CLOUD);
                }
            }
            else
            {
                if (m_argoManagerStateDataFactory.Data.m_dataDirty)
                {
                    ResolveDataConflict(ConflictResolutionState.USE_LOCAL);
                }
                else
                {
                    CurrentConnectionState = ConnectionState.USER_SYNCED;
                }
            }
        }

        public void ResolveConflictToCloud()
        {
            // Ignored unless a conflict is pending, so a stale UI button can't start a resolution.
            if (CurrentConnectionState != ConnectionState.USER_SYNC_REQUIRED)
            {
                return;
            }
            
            ResolveDataConflict(ConflictResolutionState.USE_CLOUD);
        }

        public void ResolveConflictToLocal()
        {
            if (CurrentConnectionState != ConnectionState.USER_SYNC_REQUIRED)
            {
                return;
            }
            
            ResolveDataConflict(ConflictResolutionState.USE_LOCAL);
        }

        private void ResolveDataConflict(ConflictResolutionState a_conflictResolutionState)
        {
            switch (a_conflictResolutionState)
            {
                case ConflictResolutionState.USE_LOCAL:
                    SaveUserDataArgo();
                    break;
                case ConflictResolutionState.USE_CLOUD:
                    // Relies on m_cloudUser having been set by OnGetUserData. Every path here
                    // comes after a fetch.
                    m_argoDataHelper.SetDataFromCloud(m_cloudUser);
                    // Adopting the cloud time makes the next SyncData see equal times and leave
                    // unchanged data alone.
                    m_argoManagerStateDataFactory.Data.m_lastSaveDateTime = m_cloudUser.UpdatedAt;
                    m_argoManagerStateDataFactory.Data.m_lastSaveTimestamp =
                        DateManager.DateTimeToUnixTimestampMilliseconds(m_cloudUser.UpdatedAt);
                    FinishedSync();

                    CurrentConnectionState = ConnectionState.USER_SYNCED;

                    // Listeners are told because local data was just replaced.
                    if (m_onDataChanged != null)
                    {
                        m_onDataChanged();
                    }

                    break;
            }
        }

        private void FinishedSync()
        {
            m_argoManagerStateDataFactory.Data.m_dataDirty = false;
            m_argoManagerStateDataFactory.Data.m_userIDOutOfSync = false;
            // Both flags are persisted together, so a restart doesn't reopen a sync that has
            // finished.
            SaveState();
        }

        private void SetDataDirty()
        {
            // Runs on every DataFactory save once Init registers it, whether or not an upload is
            // in flight. SaveUserDataArgo resets the upload flag when an upload starts.
            m_argoManagerStateDataFactory.Data.m_dataDirty = true;
            m_dataSavedDuringUpload = true;
            SaveState();
        }

        public string GetUserID()
        {
            if (m_argo)
            {
                return m_argo.GetUserId();
            }

            return string.Empty;
        }

        public void ValidatePurchase(string a_unityReceipt, Action<string> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {
            // Receipts are held until connection instead of being sent. Only WaitToValidate,
            // started from OnPlatformReady, sends them.
            if (CurrentConnectionState == ConnectionState.AWAITING_CONNECTION 
                || CurrentConnectionState == ConnectionState.CONNECTION_FAILED)
            {
                if (m_queuedReceiptValidations == null)
                {
                    m_queuedReceiptValidations = new List<QueuedReceiptValidation>();
                }
                
                m_queuedReceiptValidations.Add(new QueuedReceiptValidation
                {
                    m_unityReceipt = a_unityReceipt,
                    onSuccess = onSuccess,
                    onFailure = onFailure
                });
            }
            else
            {
                m_argo.SavePurchase(a_unityReceipt, onSuccess, onFailure);
            }
        }

        private void TryValidateQueuedReceiptValidations()
        {
            if (m_queuedReceiptValidations == null)
            {
                return;
            }
            
            // All queued receipts are sent in order, each with its original callbacks, and the
            // list is emptied afterwards.
            foreach (QueuedReceiptValidation queuedReceiptValidation in m_queuedReceiptValidations)
            {
                Debug.Log("ran queued receipt validation");
                m_argo.SavePurchase(queuedReceiptValidation.m_unityReceipt, queuedReceiptValidation.onSuccess,
                    queuedReceiptValidation.onFailure);
            }

            m_queuedReceiptValidations.Clear();
        }

        private IEnumerator WaitToValidate()
        {
            // Polls once per frame until GameManager.Instance exists.
            while (GameManager.Instance == null)
            {
                //wait for game manager and ad manager to init
                yield return null;
            }

            //give game managers a frame to do a registration
            yield return new WaitForEndOfFrame();
            TryValidateQueuedReceiptValidations();
        }

        /// <summary>
        /// Unlike the leaderboard calls, reward calls go to the SDK without any connection-state
        /// check.
        /// </summary>
        public void GetRewards(Action<PlayerReward[]> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            m_argo.GetRewards(a_onSuccess, a_onFailure);
        }

        public void RequestReward(RequestPlayerReward a_rewardRequest, Action<string> a_onSuccess = null,
            Action<HTTPResponse> a_onFailure = null)
        {
            m_argo.RequestReward(a_rewardRequest, a_onSuccess, a_onFailure);
        }

        public void ClaimReward(PlayerReward a_reward, Action<string> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            m_argo.ClaimReward(a_reward, a_onSuccess, a_onFailure);
        }
    }
}
