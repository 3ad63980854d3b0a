/*
 * Sits over CognitoAdapter. Init subscribes to the adapter's events and then starts the adapter.
 * When the adapter's first sync succeeds, it fetches AWS credentials, stores them in credentials
 * and raises OnInitComplete. Its sync and dataset handlers only log.
 */
using System;
using System.Collections.Generic;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using ZALVOTEC.Utils.Debugging;

namespace Normeno.SDK.Argo.Auth {
    public class CognitoAuthFacade {
        private CognitoAdapter adapter;
        
        /// <summary>
        /// Stays null until the first credential fetch after a successful initial sync completes.
        /// </summary>
        public ImmutableCredentials credentials { get; private set; }
        public Action OnInitComplete;

        public CognitoAuthFacade(CognitoAdapter adapter) {
            this.adapter = adapter;
        }

        /// <summary>
        /// Handlers are added with +=, so calling Init twice makes each handler, including the
        /// credential fetch, run twice per event.
        /// </summary>
        protected void AddListeners() {
            adapter.OnDatasetChange += HandleDatasetChange;
            adapter.OnSyncConflict += HandleSyncConflict;
            adapter.OnSyncSuccess += HandleSyncSuccess;
            adapter.OnSyncFailure += HandleSyncFailure;

            adapter.OnInitComplete += OnAdapterInitComplete;
        }

        public void Init(bool wipeCognitoCache = false) {
            Logger.Log("AuthFacade (Init)","Auth Init", Logger.LogLevel.INTERNAL_FLOW);
            AddListeners();
            // Listeners must be attached first, because the sync that adapter.Init starts is what
            // raises the adapter's OnInitComplete.
            adapter.Init(wipeCognitoCache);
        }

        public void Logout() {
            // Local data is wiped first, and the sync that follows starts from the wiped state.
            adapter.logout();
            adapter.sync();
        }

        // HANDLERS
        private void OnAdapterInitComplete() {
            Logger.Log("AuthFacade (OnAdapterInitComplete)", "Get Credentials" , Logger.LogLevel.INTERNAL_FLOW);
            // OnInitComplete therefore waits for both the first sync and the credential fetch.
            adapter.GetCredentials((credentials) => {
                this.credentials = credentials;

                if (OnInitComplete != null) {
                    OnInitComplete();
                }
            });
        }

        private void HandleDatasetChange(List<string> datasetNames = null) {
            Logger.Log("AuthFacade (HandleDatasetChange)","HANDLE DATASET CHANGE", Logger.LogLevel.VERBOSE);
        }

        private void HandleSyncConflict(List<SyncConflict> conflicts) {
            Logger.Log("AuthFacade (HandleSyncConflict)","HANDLE SYNC CONFLICT", Logger.LogLevel.VERBOSE);
        }

        private void HandleSyncSuccess(object sender, SyncSuccessEventArgs e) {
            Logger.Log("AuthFacade (HandleSyncSuccess)","HANDLE SYNC SUCCESS",Logger.LogLevel.VERBOSE);
        }

        private void HandleSyncFailure(object sender, SyncFailureEventArgs e) {
            Logger.Log("AuthFacade (HandleSyncFailure)","HANDLE SYNC FAILURE",Logger.LogLevel.VERBOSE);
        }
    }
}
