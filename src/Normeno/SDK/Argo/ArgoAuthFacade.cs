/*
 * Keeps the player's backend auth token and runs the backend's auth requests. The constructor
 * restores a cached token into ExecuteFacade, and Init registers a new user when the cache is
 * empty. Login, Logout, Migrate and Register start ExecuteFacade enumerators as coroutines on the
 * ArgoUnitySDK object, so their results reach callbacks, not return values. Token changes go
 * through UpdateAuthToken, which keeps ArgoCache and ExecuteFacade holding the same token.
 */
using System;
using ZALVOTEC.Utils.Debugging;
using ZALVOTEC.Models;
using Normeno.SDK.Argo.Execute;
using Normeno.SDK.Argo.Models;
using Normeno.SDK.Argo.Unity;


namespace Normeno.SDK.Argo {
    public class ArgoAuthFacade {
        public enum Providers {
            facebook
        };

        public enum LoginStatus {
            Success,
            IdentityChange,
            IdentityConflict,
            TokenExpired
        };

        public Action OnInitComplete;
        ExecuteFacade Execute;
        ArgoUnitySDK argoUnity;
        private ArgoCache cache;
        /// <summary>
        /// A user counts as new exactly when ArgoCache reports no cached data.
        /// </summary>
        private bool isNewUser { get { return !cache.HasCache; } }

        public ArgoAuthFacade(ArgoUnitySDK argoUnity, ExecuteFacade Execute, ArgoCache cache) {
            this.argoUnity = argoUnity;
            this.Execute = Execute;
            Logger.Warning("ArgoAuthFacade (constructor)", "!!!!!!!!!", Logger.LogLevel.INTERNAL);
            this.cache = cache;
            Logger.Warning("ArgoAuthFacade (constructor)", cache.HasCache , Logger.LogLevel.INTERNAL);
            // Restoring here means requests sent before Init already carry the cached token.
            if (cache.HasCache == true)
            {
                Logger.Log("ArgoAuthFacade (constructor)", "AuthToken restored from cache", Logger.LogLevel.INTERNAL);
                Execute.UpdateAuthToken(cache.Get (ArgoCache.KEYS.userToken));
            }

            // Each instance adds its own handler, which ends the cache session when the game
            // exits.
            argoUnity.OnGameExit += () => {
                this.cache.EndSession();
            };
        }

        public void Init() {
            Logger.Log("ArgoAuthFacade (Init)", "Argo Auth Init", Logger.LogLevel.FLOW);

            // A new user gets OnInitComplete only after Register responds and the token is stored.
            // A returning user gets it before Init returns.
            if (isNewUser) {
                Register((authToken) => {
                    UpdateAuthToken(authToken);
                    
                    if (OnInitComplete != null) {
                        OnInitComplete();
                    }
                });
            } else {
                if (OnInitComplete != null) {
                    OnInitComplete();
                }
            }
        }

        public void Login(Providers provider, string providerToken, Action<LoginStatus> callback, Action<HTTPResponse> onConnectionFailure = null) {
			var authRequest = new ArgoAuthRequest();
            // The request carries the currently cached token together with the provider token,
            // serialized through ToString.
            authRequest.authToken = cache.Get (ArgoCache.KEYS.userToken);
            authRequest.providerToken = providerToken;
            
			RunAsync(
				Execute.Login(provider.ToString(), authRequest.ToString(), response => {
                    // For example, with "A" cached, a response of "B" is stored and reported as
                    // IdentityChange. A response of "A" or "" reports Success and leaves the token
                    // as it is.
                    if (string.IsNullOrEmpty(response.item) == false && cache.Get(ArgoCache.KEYS.userToken) != response.item) {
                        Logger.Log("ArgoAuthFacade (Login)", "New token from login received", Logger.LogLevel.INTERNAL);
                        UpdateAuthToken(response.item);

                        LoginCallbackWithStatus(callback, LoginStatus.IdentityChange);
                    } else {                       
                        LoginCallbackWithStatus(callback, LoginStatus.Success);
                    }
                }, ()=>{
                    // The two extra callbacks map to IdentityConflict and TokenExpired, and
                    // neither changes the stored token.
                    LoginCallbackWithStatus(callback, LoginStatus.IdentityConflict);
                },()=>{
                    LoginCallbackWithStatus(callback, LoginStatus.TokenExpired);
                },
                onConnectionFailure)
            );
		}

        public void Migrate(string cognitoId, Action onSuccess) {
            RunAsync(
                Execute.Migrate(cognitoId, response => {
                    // onSuccess runs even when no token came back. Only a non-empty token replaces
                    // the stored one.
                    if (string.IsNullOrEmpty(response.item) == false ) {
                        Logger.Log("ArgoAuthFacade (Migrate)", "New token from login received", Logger.LogLevel.INTERNAL);
                        UpdateAuthToken(response.item);
                    }
                    
                    if ( onSuccess != null ) {
                        onSuccess();
                    }
                }, null)
            );
        }

        public void Logout(Providers provider, Action onSuccess, Action<HTTPResponse> onConnectionFailure = null) {
            var authRequest = new ArgoAuthRequest();
            authRequest.authToken = cache.Get(ArgoCache.KEYS.userToken);
            
            RunAsync(
                Execute.Logout(provider.ToString(), authRequest.ToString(), response => {
                    // The cached token is left in place and is sent again by the next Login.
                    if (onSuccess != null) onSuccess();

                }, onConnectionFailure)          
            );
        }

        public void Reset(Action onSuccess) {
            // The cache is wiped first. Until Register responds, ExecuteFacade still holds the
            // previous token.
            cache.Wipe();
            Register((authToken) => {
                UpdateAuthToken(authToken);

                if (onSuccess != null) {
                    onSuccess();
                }
            });
        }

        //HELPERS
        private void LoginCallbackWithStatus(Action<LoginStatus> method, LoginStatus status) {
            if (method != null) {
                method(status);
            }
        }

        /// <summary>
        /// This is the single place where a token is replaced, so the cache and the request layer
        /// stay in step.
        /// </summary>
        private void UpdateAuthToken(string authToken) {
            cache.Save (ArgoCache.KEYS.userToken, authToken);
            Execute.UpdateAuthToken(authToken);
        }

        //SERVER REQUESTS
        private void Register(Action<string> onSuccess) {
            RunAsync(
                Execute.Register(response => {
                    if (onSuccess != null) {
                        // The response's item is handed on as the new auth token.
                        onSuccess(response.item);
                    }
                }, null)
            );
        }

        //HELPERS
        private void RunAsync(System.Collections.IEnumerator method) {
            // The enumerator runs as a coroutine on argoUnity, so callbacks may fire after the
            // calling method has returned.
            argoUnity.StartCoroutine(method);
        }
    }
}
