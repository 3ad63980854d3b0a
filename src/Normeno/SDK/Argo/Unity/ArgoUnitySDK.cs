using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

using ZALVOTEC.Models;
using ZALVOTEC.Utils.Debugging;
using Normeno.SDK.Argo.Models;
using Logger = ZALVOTEC.Utils.Debugging.Logger;

namespace Normeno.SDK.Argo.Unity
{
    /// <summary>
    /// MonoBehaviour front end for the backend. Init downloads the startup config for the running
    /// app version and builds the Platform. Every public call after that goes through the Platform,
    /// so those calls need a config to have arrived first.
    /// </summary>
    public class ArgoUnitySDK : MonoBehaviour
    {
        public Logger.LogLevel    logLevel = Logger.LogLevel.VERBOSE;
        public String m_projectName;
        public Action m_onAuthActionFailure             = null;
        public Action m_onAuthActionSuccess             = null;
        public Action OnForceUpdate                     = null;
        public Action OnInvalidVersion                  = null;
        public Action OnUpdateAvailable                 = null;

        public Action onInitFailed                      = null;

        public Action<APIStatus, Dictionary<ArgoAuthFacade.Providers, String>
            > OnInitComplete = null;

        public State CurrentState {get; private set;}
        private const string BOOT_API_BASE_URL = "argo-bootfile-cdn.game.example";
        private Platform m_platform                     = null;
        private String m_facebookToken                  = null;
        private Dictionary<ArgoAuthFacade.Providers, String> providersIds;
        ArgoConfig m_config                       = null;
        private bool wipeCognitoCache                   = false;
        public APIStatus m_apiStatus {get; private set;}
        public Action OnGameExit = null;
        private bool isPlatformReady                    = false;
        private Coroutine waitForPlatform               = null;

        public enum APIStatus
        {
            UP_TO_DATE,
            UPDATE_AVAILABLE
        }

        /// <summary>
        /// Success callback that receives the parsed model rather than raw JSON.
        /// </summary>
        public delegate void GetSuccessResponse<T>( T a_model );

        public enum State 
        {
            UNINITIALISED, 
            INITIALISED
        }

        void Start()
        {
            // ALL is lowered to FLOW before it reaches the Logger, so ALL never takes effect
            // globally.
            if (logLevel == Logger.LogLevel.ALL)
            {
                this.logLevel = Logger.LogLevel.FLOW;
            }
            
            Logger.logLevel = logLevel;
            AWSConfig();
        }

        void OnDestroy()
        {
            // Raised whenever this component is destroyed, including on scene unload, not only on
            // app quit.
            if (OnGameExit != null)
                OnGameExit();
        }

        private void AWSConfig()
        {
            // Makes the AWS SDK send its HTTP traffic through UnityWebRequest.
            Amazon.AWSConfigs.HttpClient = Amazon.AWSConfigs.HttpClientOption.UnityWebRequest;
        }

        IEnumerator RequestConfigForVersion(String version, string stage="dev")
        {
            String l_url = String.Format("https://{0}{1}/{2}/{3}/{4}", 
                stage == "prod" ? String.Empty : String.Format("{0}-", stage),
                BOOT_API_BASE_URL,
                m_projectName,
                stage,
                version
            );
           
            Logger.Log("ArgoUnitySDK (GetConfigUrlForVersion)", 
                String.Format("Request config url from : {0}", l_url), Logger.LogLevel.VERBOSE);
            using UnityWebRequest request = UnityWebRequest.Get(l_url);
                yield return request.Send();
            //Handle errors here:
            if(request.isNetworkError)
            {
                // After a network error the platform never becomes ready, so OnInitComplete is not
                // raised. onInitFailed is the only signal on this path.
                throwInitError(request.error);
                yield break;
            }

            // The body is read before the status is checked, so it is logged for every response
            // code, errors included.
            String l_response = request.downloadHandler.text;
            Logger.Log("ArgoUnitySDK (RequestConfigForVersion)", l_response, Logger.LogLevel.VERBOSE);

            //Handle responses here:
            if (request.responseCode >= 200 && request.responseCode < 300) {
                // 200 means up to date. Any other 2xx (for example 207) counts as an update being
                // available. State and status are set before OnConfigReceived, so handlers raised
                // during platform setup already see them.
                m_apiStatus = request.responseCode == 200 ? APIStatus.UP_TO_DATE : APIStatus.UPDATE_AVAILABLE;
                CurrentState = State.INITIALISED;
                OnConfigReceived(l_response);

                // Only 207 raises OnUpdateAvailable, and only after platform setup has started.
                // Another 2xx still sets UPDATE_AVAILABLE but raises no callback.
                if (request.responseCode == 207 && OnUpdateAvailable != null)
                {
                    OnUpdateAvailable();
                }
            } else if (request.responseCode == 404) {
                // On 404, 426 and unhandled codes no config is parsed and no Platform is built.
                // OnInitComplete is therefore not raised, and CurrentState stays UNINITIALISED.
                Logger.Error("ArgoUnitySDK (RequestConfigForVersion)", String.Format("The version {0} does not exist in the API config. Do you have the right client version? If yes, alert your tech lead.", version), Logger.LogLevel.ERRORS);
                if (OnInvalidVersion != null)
                    OnInvalidVersion();
            } else if (request.responseCode == 426) {
                if (OnForceUpdate != null)
                    OnForceUpdate();
            } else {
                Logger.Error("ArgoUnitySDK (Response code error)", String.Format("The response code {0} is not handled.", request.responseCode), Logger.LogLevel.ERRORS);
            }
        }
        
        void OnConfigReceived(string a_configJsonStr)
        {
            Logger.Log("ArgoUnitySDK (RequestConfig)", "Config Received", Logger.LogLevel.LOG);
            m_config = JsonUtility.FromJson<ArgoConfig>(a_configJsonStr);
            // A new Platform is built for each config received. Later calls use whichever was
            // built last.
            m_platform = new Platform(this, m_config);
            // Subscribe before Init so a ready event raised during Init is still caught.
            m_platform.OnPlatformReady += OnPlatformReady;
            m_platform.Init(wipeCognitoCache);
        }

        void OnPlatformReady( Dictionary<ArgoAuthFacade.Providers, String> providersIds)
        {
            this.providersIds   = providersIds;
            isPlatformReady     = true;
        }

        /// <summary>
        /// Android, iOS and Windows players get a name. Any other runtime, including the editor,
        /// gets an empty string.
        /// </summary>
        String getDevicePlatform(String os)
        {
            switch(Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                default:
                    return String.Empty;
            }
        }
    
       

        /// <summary>
        /// A device matches when its AdvertisingId equals this device's unique identifier. A null
        /// list counts as no match.
        /// </summary>
        private bool hasDevice( Device[] devices )
        {
            if( devices == null )
                return false;

            for( int i = 0; i < devices.Length; ++i )
            {
                Device l_device = devices[i];
                if(l_device.AdvertisingId == SystemInfo.deviceUniqueIdentifier)
                {
                    return true;
                }
            }

            return false;
        }

        void throwInitError(String errorDesc )
        {
            Logger.Error("ArgoUnitySDK (throwInitError)", "Initialization failed : " + errorDesc, Logger.LogLevel.ERRORS);
            if ( onInitFailed != null )
                onInitFailed();
        }

        /// <summary>
        /// Adapts Cognito SyncManager events to the parameterless auth callbacks. The event
        /// arguments are ignored.
        /// </summary>
        void OnSyncSuccess(object sender, Amazon.CognitoSync.SyncManager.SyncSuccessEventArgs e)
        {
            if( m_onAuthActionSuccess != null )
                m_onAuthActionSuccess();
        }

        void OnSyncFailure(object sender, Amazon.CognitoSync.SyncManager.SyncFailureEventArgs e)
        {
            if( m_onAuthActionFailure != null )
                m_onAuthActionFailure();
        }

        IEnumerator RequestFileFromS3( String fileName,
                                      Action<String> onSuccess,
                                      Action<String> onFailure )
        {
            // Without a CDN base URL the request stops here, and neither onSuccess nor onFailure
            // is called.
            if(m_config.cdnBaseUrl == null || m_config.cdnBaseUrl == String.Empty) 
            {
                Logger.Error("ArgoUnitySDK (RequestFileFromS3)", "This project has no CDN url set up. Request it with the server team", Logger.LogLevel.ERRORS);
                yield break;
            }

            Logger.Log("ArgoUnitySDK (RequestFileFromS3)", String.Format("S3 request to url: {0}/{1}", m_config.cdnBaseUrl, fileName), Logger.LogLevel.VERBOSE);
            using UnityWebRequest www = UnityWebRequest.Get(String.Format("{0}/{1}", m_config.cdnBaseUrl, fileName));
            yield return www.Send();

            // Network errors pass the error text to onFailure. HTTP errors instead pass the
            // response body.
            if(www.isNetworkError)
            {
                if( onFailure != null )
                    onFailure(www.error);
                yield break;
            }

            // Only 200 counts as success. Any other status, including other 2xx, goes to
            // onFailure.
            if(www.responseCode == 200)
            {
                if( onSuccess != null )
                    onSuccess(www.downloadHandler.text);
            }
            else
            {
                if( onFailure != null )
                    onFailure(www.downloadHandler.text);
            }
        }

        private IEnumerator WaitForMainThread()
        {
            // WaitUntil re-checks the flag once per frame until OnPlatformReady sets it.
            yield return new WaitUntil(() => isPlatformReady);
            
            if( OnInitComplete != null )
                OnInitComplete( m_apiStatus, providersIds );
        }

        //***********************
        // PUBLIC API
        //***********************

        /// <summary>
        /// Initialise the platform.
        /// Downloads the Argo Configuration JSON and creates the Platform instance
        /// with that data.
        /// </summary>
        /// <param name="wipeCognitoCache">whether to delete the cached data</param>
        public void Init( bool wipeCognitoCache = false )
        {
            Logger.Log( "ArgoUnitySDK (Init)", "Init ArgoSDK", Logger.LogLevel.LOG );
            this.wipeCognitoCache   = wipeCognitoCache;
            Logger.Log("ArgoUnitySDK (Init)", String.Format("Wipe Cognito Cache: {0}", wipeCognitoCache.ToString()), Logger.LogLevel.VERBOSE);
            // Reset on every Init. It only becomes INITIALISED when a 2xx config response arrives.
            CurrentState            = State.UNINITIALISED;
            isPlatformReady         = false;
            
            String stage = String.Empty;

                stage = "prod";

            // An empty project name would leave the project segment of the boot URL empty.
            if(m_projectName == String.Empty)
            {
                Logger.Error("ArgoUnitySDK (Init)", "The project name has not been set in ArgoUnitySDK object. Please set one to init the SDK", Logger.LogLevel.ERRORS);
                return;
            }

            StartCoroutine(RequestConfigForVersion(Application.version, stage));
            // Runs beside the config request and waits for OnPlatformReady. The coroutine polls
            // each frame, so OnInitComplete is invoked on the Unity main thread wherever the ready
            // event was raised. A wait left by an earlier Init is stopped, so OnInitComplete is
            // raised once.
            if (waitForPlatform != null)
                StopCoroutine(waitForPlatform);
            waitForPlatform = StartCoroutine(WaitForMainThread());
        }

        /// <summary>
        /// GetUserId, GetUsername and all calls below dereference m_platform. It is null until a
        /// 2xx config response has been handled.
        /// </summary>
        public String GetUserId()
        {
            return m_platform.userId;
        }

        public String GetUsername()
        {
            return m_platform.username;
        }

        /// <summary>
        /// path must be non-empty, since path[0] throws otherwise. Only one slash is trimmed from
        /// each end. Every dot is removed from the extension, so "tar.gz" becomes "targz". Example:
        /// "/configs/", "levels", ".json" gives "configs/levels.json".
        /// </summary>
        public void GetFromS3( string path, string fileName, string fileExtension, Action<string> a_onSuccess = null, Action<string> a_onFailure = null )
        {
            // Remove slashes at start and end if any
            path = (path[0] == '/') ? path.Substring(1) : path;
            path = (path[path.Length-1] == '/') ? path.Substring(0, path.Length - 1) : path;
            fileExtension = fileExtension.Replace(".", String.Empty);

            fileName = String.Format("{0}/{1}.{2}", path, fileName, fileExtension);            
            StartCoroutine( RequestFileFromS3( fileName, a_onSuccess, a_onFailure ) );
        }

        /// <summary>
        /// Gets the app config.
        /// You need to specify which config it is in the app cognito dashboard.
        /// </summary>
        /// <param name="configId">Config identifier.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>

        public void GetAppConfig( string configId, GetSuccessResponse<Config> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            StartCoroutine(m_platform.Execute.GetAppConfig( configId, (a_jsonResponse)=>
            {
                // The config arrives wrapped in ApiResponse and is unwrapped from its single item.
                if( a_onSuccess != null )
                    a_onSuccess( JsonUtility.FromJson<ApiResponse<Config>>(a_jsonResponse).item );            
            }, a_onFailure ));
        }

        /// <summary>
        /// Gets the user data.
        /// This is the current data that was synchronized for this user previously.
        /// If it is its firt time logging in, the userdata will be empty (see UserV3 Model)
        /// </summary>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void GetUserData( GetSuccessResponse<UserV3> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            StartCoroutine(m_platform.Execute.GetUserData( (a_jsonResponse)=>
            {
                // User data is parsed directly as UserV3, without the ApiResponse wrapper.
                if( a_onSuccess != null )
                    a_onSuccess( JsonUtility.FromJson<UserV3>(a_jsonResponse) );            
            }, a_onFailure ));
        }

        /// <summary>
        /// Gets the leaderboards configuration.
        /// Here you will get informations about the leaderboards that were set for this application.
        /// </summary>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void GetLeaderboardsConfig( GetSuccessResponse<LeaderboardConfig[]> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            StartCoroutine(m_platform.Execute.GetLeaderboardsConfig( (a_jsonResponse)=>
            {
                // Leaderboard configs come back in the wrapper's items array. The item field is
                // used only for single results.
                if( a_onSuccess != null )
                    a_onSuccess( JsonUtility.FromJson<ApiResponse<LeaderboardConfig>>(a_jsonResponse).items );            
            }, a_onFailure ));
        }

        /// <summary>
        /// Gets the leaderboard scores.
        /// </summary>
        /// <param name="leaderboardId">Leaderboard identifier.</param>
        /// <param name="startIndex">Identifier of the leaderboard rank. Rank starts in 1.</param>
        /// <param name="length">How many scores from specified start index. Max possible: 100.</param>
        /// <param name="userRange">How many positions before and after the player's one. Max Possible: 100.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void GetLeaderboardScores( string leaderboardId, int startIndex = 0, int length = 10, int userRange = 10, GetSuccessResponse<Leaderboard> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            // Defaults ask for 10 scores from index 0 plus 10 positions on each side of the
            // player.
            LeaderboardRequest l_leaderboardRequest = new LeaderboardRequest();
            l_leaderboardRequest.leaderboardId     = leaderboardId; 
            l_leaderboardRequest.startIndex        = startIndex; 
            l_leaderboardRequest.length            = length; 
            l_leaderboardRequest.userRange         = userRange;

            StartCoroutine(m_platform.Execute.GetLeaderboardScores( l_leaderboardRequest, (a_jsonResponse)=>
            {
                if( a_onSuccess != null )
                    a_onSuccess( JsonUtility.FromJson<ApiResponse<Leaderboard>>(a_jsonResponse).item );            
            }, a_onFailure ));
        }

        /// <summary>
        /// Gets the leaderboard scores.
        /// </summary>
        /// <param name="leaderboardId">Leaderboard identifier.</param>
        /// <param name="startIndex">Identifier of the leaderboard rank. Rank starts in 1.</param>
        /// <param name="length">How many scores from specified start index. Max possible: 100.</param>
        /// <param name="userRange">How many positions before and after the player's one. Max Possible: 100.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void GetFriendsLeaderboardScores( string leaderboardId, int startIndex = 0, int length = 10, int userRange = 0, GetSuccessResponse<Leaderboard> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            // Same request shape as GetLeaderboardScores, but userRange defaults to 0, so no
            // positions around the player are requested.
            LeaderboardRequest l_leaderboardRequest = new LeaderboardRequest();
            l_leaderboardRequest.leaderboardId     = leaderboardId; 
            l_leaderboardRequest.startIndex        = startIndex; 
            l_leaderboardRequest.length            = length; 
            l_leaderboardRequest.userRange         = userRange;

            StartCoroutine(m_platform.Execute.GetFriendsLeaderboardScores( l_leaderboardRequest, (a_jsonResponse)=>
            {
                // The raw response is logged before parsing, and only at VERBOSE.
                Logger.Log("ArgoUnitySDK (GetFriendsLeaderboardScores)", String.Format("raw response: {0}", a_jsonResponse), Logger.LogLevel.VERBOSE); 
                if( a_onSuccess != null )
                    a_onSuccess( JsonUtility.FromJson<ApiResponse<Leaderboard>>(a_jsonResponse).item );          
            }, a_onFailure ));
        }

        /// <summary>
        /// Saves the user data.
        /// This method syncs with the AWS Cognito Platform.
        /// </summary>
        /// <param name="a_userModel">A user model.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void SaveUserData( UserV3 a_userModel, GetSuccessResponse<DateTime> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            DeviceModel l_device = null;
            // A device record is sent only when this device is not yet in the user's list.
            // Otherwise null is passed. A null a_userModel throws here.
            if( !this.hasDevice( a_userModel.Devices ) )
            {
                l_device = new DeviceModel();
                l_device.advertisingId = SystemInfo.deviceUniqueIdentifier;
                l_device.clientVersion = Application.version;
                l_device.model         = SystemInfo.deviceModel;
                l_device.OS            = SystemInfo.operatingSystem;
                l_device.platform      = getDevicePlatform(l_device.OS);
            }

            StartCoroutine(m_platform.Execute.SaveUserData(a_userModel, l_device , (updatedAtTimestamp)=>
            {
                if( a_onSuccess != null )
                    a_onSuccess( updatedAtTimestamp );            
            }, a_onFailure ));
        }

        /// <summary>
        /// Profile the save leaderboard score.
        /// Make a call to the api, which will update the scores of this player in different leaderboards.
        /// (Theoretically can accept an array of leaderboardIds)
        /// </summary>
        /// <param name="leaderboardIdsList">Leaderboard identifiers list.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void SaveLeaderboardScore(string[] leaderboardIdsList, float score, Action a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            SaveScoreRequest l_scoreRequest = new SaveScoreRequest(); 
            // The same score is sent for every id in the list.
            l_scoreRequest.leaderboardIds   = leaderboardIdsList;
            l_scoreRequest.score            = score;

            StartCoroutine(m_platform.Execute.SaveLeaderboardScore(l_scoreRequest, a_onSuccess, a_onFailure));
        }

        /// <summary>
        /// Logs the transactions. For Stats purposes.
        /// </summary>
        /// <param name="transactions">Transactions.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void LogTransactions( Transaction[] transactions, Action a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            StartCoroutine(m_platform.Execute.LogTransactions(transactions, a_onSuccess, a_onFailure));
        }

        public String GetNewsletterUrl()
        {
            Dictionary<String, String> l_urlParams = new Dictionary<string, string> 
            {
                {"AppVersion", Application.version },
                {"Model", SystemInfo.deviceModel },
                {"OS", SystemInfo.operatingSystem},
                {"Memory", SystemInfo.systemMemorySize.ToString() },
                {"Processors", SystemInfo.processorCount.ToString() },
                {"UserId", this.GetUserId() },
                {"AdID", SystemInfo.deviceUniqueIdentifier },
                {"Language", Application.systemLanguage.ToString() }
            };

            // Builds one format placeholder per parameter, giving "{0}{1}...{7}". Each value is
            // "Key=Value&", and the last one has no trailing "&".
            String l_paramsTemplate = String.Empty;
            String[] l_paramValues = new String[l_urlParams.Count]; 

            int l_paramIndex = 0;
            foreach(KeyValuePair<String, String> kvp in l_urlParams)
            {
                // "{{{0}}}" escapes the outer braces, so index 2 appends the literal text "{2}".
                l_paramsTemplate += String.Format("{{{0}}}", l_paramIndex);
                l_paramValues[l_paramIndex] = String.Format("{0}={1}{2}", kvp.Key, WWW.EscapeURL(kvp.Value) , l_paramIndex != l_urlParams.Count-1 ? "&" : String.Empty);
                l_paramIndex++;
            }

            // Only the values are escaped, so '=' and '&' still separate the parameters.
            // m_config and m_platform must both be set.
            return String.Format("{0}?{1}", m_config.newsletterUrl, String.Format(l_paramsTemplate, l_paramValues ));
        }

        /// <summary>
        /// Generically saves purchase data & dispatches a reward.
        /// </summary>
        /// <param name="receipt">Receipt.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onFailure">On failure.</param>
        public void SavePurchase( String receipt, Action<String> onSuccess = null, Action<HTTPResponse> onFailure = null )
        {
            StartCoroutine(m_platform.Execute.SavePurchase(receipt, onSuccess, onFailure));
        }

        /// <summary>
        /// Makes a login with the specified provider.
        /// This is a facade for the synchronization process with Cognito provider.
        /// The possible login must exist in the specified enum : ArgoAuthFacade.Providers
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="providerToken">Provider token.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void Login(ArgoAuthFacade.Providers provider, string providerToken, Action<ArgoAuthFacade.LoginStatus> callback, Action<HTTPResponse> a_onFailure = null)
        {
            m_platform.ArgoAuth.Login(provider, providerToken, callback, a_onFailure);
        }

        /// <summary>
        /// Makes a logout with the specified provider.
        /// This is a facade for the synchronization process with Cognito provider.
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void Logout( ArgoAuthFacade.Providers provider, Action onSuccess, Action<HTTPResponse> a_onFailure = null )
        {
            m_platform.ArgoAuth.Logout(provider, onSuccess, a_onFailure);
        }

        /// <summary>
        /// Reset the login
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        public void Reset( Action onSuccess )
        {
           m_platform.ArgoAuth.Reset(onSuccess);
        }

        /// <summary>
        /// Gets the rewards for the authenticated user.
        /// </summary>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void GetRewards( Action<PlayerReward[]> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            StartCoroutine(m_platform.Execute.GetRewards( (a_jsonResponse)=>
            {
                if( a_onSuccess != null )
                    a_onSuccess( JsonUtility.FromJson<ApiResponse<PlayerReward>>(a_jsonResponse).items );            
            }, a_onFailure ));
        }

        /// <summary>
        /// Requests the reward.
        /// </summary>
        /// <param name="a_rewardRequest">A reward request.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onFailure">On failure.</param>
        public void RequestReward(RequestPlayerReward a_rewardRequest, Action<String> onSuccess = null, Action<HTTPResponse> onFailure = null )
        {
            StartCoroutine(m_platform.Execute.RequestReward(a_rewardRequest, onSuccess, onFailure));
        }

        /// <summary>
        /// Claims the reward.
        /// </summary>
        /// <param name="a_reward">A reward.</param>
        /// <param name="a_onSuccess">A on success.</param>
        /// <param name="a_onFailure">A on failure.</param>
        public void ClaimReward(PlayerReward a_reward, Action<String> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null )
        {
            StartCoroutine(m_platform.Execute.ClaimReward(a_reward, a_onSuccess, a_onFailure));
        }
    }
}
