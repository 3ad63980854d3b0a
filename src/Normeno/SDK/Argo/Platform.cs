using System.Collections.Generic;

using Normeno.SDK.Argo.Models;
using Normeno.SDK.Argo.Unity;
using Normeno.SDK.Argo.Execute;
using Normeno.SDK.Argo.Auth;
using Amazon;
using Amazon.CognitoIdentity;

using ZALVOTEC.Utils.Debugging;
using System;
using UnityEngine;
using ZALVOTEC.Models;
using Logger = ZALVOTEC.Utils.Debugging.Logger;

namespace Normeno.SDK.Argo
{

    /// <summary>
    /// Describes the Argo3 platform.
    /// </summary>
    public class Platform
    {
        #region Fields

        /// <summary>
        /// Describes the Cognito authorization facade.
        /// </summary>
        private CognitoAuthFacade CognitoAuth;

        /// <summary>
        /// Describes the execute facade.
        /// </summary>
        public ExecuteFacade Execute;

        /// <summary>
        /// Describes the Argo authorization facade.
        /// </summary>
        public ArgoAuthFacade ArgoAuth;

        /// <summary>
        /// Represents the region to connect to when requesting Cognito tokens.
        /// </summary>
        private RegionEndpoint region;

        /// <summary>
        /// Represents the Cognito identity pool which links several external and internal authentication
        /// providers into a unique user space.
        /// </summary>
        private CognitoAWSCredentials cognitoCredentials;

        /// <summary>
        /// Reference to the Argo Unity class.
        /// </summary>
        private ArgoUnitySDK argoUnity;

        /// <summary>
        /// Reference to the cache.
        /// </summary>
        private ArgoCache cache;

        /// <summary>
        /// Cognito ID read from cache to be migrated.
        /// </summary>
        private string cachedCognitoId;

        /// <summary>
        /// A reference to the version 2 id pool.
        /// </summary>
        private CognitoAWSCredentials cognitoCredentialsV2;
        #endregion
        #region Events & Delegates

        public delegate void ReadyHandler(Dictionary<ArgoAuthFacade.Providers, string> providersIds);
        /// <summary>
        /// Describes the event listener for current connection status (with provider)
        /// </summary>
        public event ReadyHandler OnPlatformReady;

        public delegate void OnPlatformError(ArgoError error);

        public event OnPlatformError OnPlatformFailure;

       
        public delegate void IdentityChangeListener();
        #endregion

        #region Properties

        /// <summary>
        /// Describes the current environment configuration.
        /// </summary>
        public ArgoConfig Config { get; private set; }
        /// <summary>
        /// Describes the identifier describing the current session.
        /// </summary>
        public string userId{ get;private set; }

        public string username { get;private set; }

        #endregion

        #region Platform Methods
        /// <summary>
        /// Describes the Platform constructor.
        /// </summary>
        /// <param name="config">Environment configuration containing all parameters necessary to get a fully functional platform connection.</param>
        public Platform(ArgoUnitySDK argoUnity, ArgoConfig config)
        {
            // All fields here are set before Init runs, so Init must not be called until this
            // constructor has completed.
            this.argoUnity = argoUnity;
            Config = config;
            cache = new ArgoCache();
            region = RegionEndpoint.GetBySystemName(Config.region);
            cognitoCredentials = new CognitoAWSCredentials(Config.identityPoolId, region);
            CognitoAuth = new CognitoAuthFacade(new CognitoAdapter(region, cognitoCredentials));

            // Initialise V2 credentials - for migration support

            string oldPoolId = Config.oldIdentityPoolId != null ? Config.oldIdentityPoolId : "noId";
            cognitoCredentialsV2 = new CognitoAWSCredentials(oldPoolId, region);
        }


        public void Init(bool wipeCognitoCache = false)
        {
            Logger.Log("Platform (Init)", "Platform Init", Logger.LogLevel.FLOW);
            // A cached identity from the old pool means the device predates the current pool.
            // Migration is scheduled only when no userToken is cached and the caller did not
            // already ask for a wipe.
            if (! string.IsNullOrEmpty(getV2CachedCognito()))
            {
                Logger.Warning("Platform (Init)", "CognitoId: " + getV2CachedCognito(), Logger.LogLevel.INTERNAL);
                if (!wipeCognitoCache && cache.Get(ArgoCache.KEYS.userToken) == null)
                {
                    cachedCognitoId = getV2CachedCognito();
                    // The old id has already been captured above, so wiping the Cognito cache here
                    // does not lose it.
                    wipeCognitoCache = true;
                }
            }
           
            Logger.Log("Platform (Init)", "wipe cached data? " + wipeCognitoCache, Logger.LogLevel.VERBOSE);
            // Subscribe before Init so a completion raised synchronously inside Init is not
            // missed. Calling Init again adds another handler.
            CognitoAuth.OnInitComplete += OnCognitoAuthInitComplete;
            CognitoAuth.Init(wipeCognitoCache);
        }

        private void OnCognitoAuthInitComplete()
        {
            Logger.Log("Platform (OnCognitoAuthInitComplete)", "Cognito Auth Init Complete", Logger.LogLevel.FLOW);
            // Execute is created only after Cognito init finishes, because it needs the resulting
            // credentials. Until then it is null.
            Execute = new ExecuteFacade(new APIGatewayAdapter(Config, CognitoAuth.credentials));

            ArgoAuth = new ArgoAuthFacade(argoUnity ,Execute, cache);
            ArgoAuth.OnInitComplete += OnArgoAuthInitComplete;

            // Migration is skipped in the editor. Otherwise ArgoAuth.Init waits until Migrate has
            // called back.
            if (!Application.isEditor && cachedCognitoId != null)
            {
              
                ArgoAuth.Migrate(cachedCognitoId, () =>  // We at least need status code back before proceeding  ( should not take a long time )
                {
                     ArgoAuth.Init();
                 });
            }
            else
            {
                ArgoAuth.Init(); 
            }
        }

        private void OnArgoAuthInitComplete()
        {
            Logger.Log("Platform (OnArgoAuthInitComplete)", "Argo Auth Init Complete", Logger.LogLevel.FLOW);
            // Platform readiness depends on fetching user data. A failure here reports to
            // onInitFailed, not to OnPlatformFailure.
            argoUnity.StartCoroutine(Execute.GetUserData(OnUserDataRetrieved, (a) => {
                if (argoUnity.onInitFailed != null)
                    argoUnity.onInitFailed();
            }));

        }

        private void OnUserDataRetrieved(string response)
        {
            Logger.Log("Platform (OnUserDataRetrieved)", "User data retrieved", Logger.LogLevel.FLOW);
            Logger.Log("HERE", response);
            UserV3 user = JsonUtility.FromJson<UserV3>(response);
            userId = user.UserId;
            username = user.Username;
            if (OnPlatformReady != null)
                OnPlatformReady(GetProvidersId(user));
        }

        /// <summary>
        /// Only Facebook is added, and only when it has a non-empty id, so the dictionary may be
        /// empty.
        /// </summary>
        private Dictionary<ArgoAuthFacade.Providers, string> GetProvidersId(UserV3 user)
        {
            Dictionary<ArgoAuthFacade.Providers, string> ids = new Dictionary<ArgoAuthFacade.Providers, string>();

            if ( !string.IsNullOrEmpty(user.FacebookId))
            {
                ids.Add(ArgoAuthFacade.Providers.facebook, user.FacebookId);
            }

            return ids;
        }

        private string getV2CachedCognito()
        {
            return cognitoCredentialsV2.GetCachedIdentityId();    
        }

        private void ThrowError(ArgoError error)
        {
            if (OnPlatformFailure != null)
                OnPlatformFailure(error);
        }



        #endregion

    }


    /// <summary>
    /// Struct description class to hold the data of each error - Generic.
    /// </summary>
    public struct ArgoError
    {
        public string error;
        public string sender;

        public ArgoError(string error, string sender)
        {
            this.error = error;
            this.sender = sender;
        }

    }
}
