/*
 * Wraps each server API operation as a request through an APIGatewayAdapter and returns the
 * IEnumerator from adapter.call, which a MonoBehaviour then runs as a coroutine, as Platform does
 * with StartCoroutine. Each method takes an endpoint from adapter.endpoints, may append a path
 * suffix through appendEndpointPath, supplies a body string or null, and wraps the success and
 * failure callbacks. The authToken field is shared state set by UpdateAuthToken and read by every
 * call except Register, so it must be set before those calls. Most failures go to the caller's
 * onFailure and are then logged, while the purchase and reward calls pass their callbacks through
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Normeno.SDK.Argo;
using Normeno.SDK.Argo.Models;
using Normeno.SDK.Argo.Unity;
using UnityEngine;
using ZALVOTEC.Amazon;
using ZALVOTEC.Utils.Debugging;
using ZALVOTEC.Models;
using Logger = ZALVOTEC.Utils.Debugging.Logger;

namespace Normeno.SDK.Argo.Execute
{

    /// <summary>
    /// Describes the execute facade.
    /// </summary>
    public class ExecuteFacade
    {
        #region Fields
        /// <summary>
        /// A dictionary of the platform and its identifying string.
        /// </summary>
        private Dictionary<string, string> platforms;

        /// <summary>
		/// Describes the adapter.
		/// </summary>
		private APIGatewayAdapter adapter;

        /// <summary>
        /// The authentication token used to validate the player's details.
        /// </summary>
        private string authToken;
        #endregion

        #region Constructor

        public ExecuteFacade(APIGatewayAdapter adapter)
        {
            // The adapter supplies both the endpoint table (adapter.endpoints) and the call that
            // performs each request, and every method below goes through it.
            this.adapter = adapter;

            // Maps store names to short platform tags. Add throws on a repeated key, so each store
            // name may appear only once.
            platforms = new Dictionary<string, string>();
            platforms.Add("AppleAppStore", "ios");
            platforms.Add("GooglePlay", "android");
        }

        #endregion

        #region Argo Configuration

        /// <summary>
        /// Updates the user authentication token.
        /// </summary>
        /// <param name="authToken">New authentication token.</param>
        public void UpdateAuthToken(string authToken)
        {
            // Nothing is sent here. Each method reads this field at the moment it is invoked, so
            // the new token applies to calls built after this one. Until this is called the field
            // is null.
            this.authToken = authToken;
        }

        /// <summary>
        /// Attempts to retrieve an app configuration from the remote server. If <paramref name="configId"/> is 'Default',
        /// then the config ID of the current platform and environment will be used.
        /// </summary>
        /// <param name="configId">The ID of the configuration to retrieve, or 'Default' to retrieve currently active configuration</param>
        /// <param name="onSuccess">[OPTIONAL] Handler triggered when configuration has successfully retrieved. A string of the config's respective JSON payload will
        /// be passed to the handler</param>
        /// <param name="onFailure">[OPTIONAL] Handler triggered if the configuration retrieval has failed.</param>
        /// <returns>[COROUTINE]</returns>
        public IEnumerator GetAppConfig(string configId, Action<string> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {
            // Example: configId "Default" gives the GET_CONFIG path plus "/Default". The ID is
            // inserted as is, without URL escaping, and onSuccess receives the raw response
            // string.
            return adapter.call(
                    authToken,
                    appendEndpointPath(adapter.endpoints.GET_CONFIG, string.Format("/{0}", configId)),
                    null,
                    onSuccess,
                    errorResponse =>
                    {
                        // The caller's handler runs first and the error is then logged regardless,
                        // so a failure the caller handles still produces an error log line.
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("GetAppConfig", errorResponse);
                    }
                );
                            }

        #endregion

        #region Leaderboard & Score
        /// <summary>
        /// Gets the leaderboard configuration.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onFailure">On failure.</param>
        /// <returns>The leaderboard configuration.</returns>
        public IEnumerator GetLeaderboardsConfig(Action<string> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {
            // No suffix is appended, so the request uses the GET_LEADERBOARDS path exactly as it
            // appears in the endpoint table.
            return adapter.call(
                    authToken,
                    adapter.endpoints.GET_LEADERBOARDS,
                    null,
                    onSuccess,
                    errorResponse =>
                    {
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("GetLeaderboardsConfig", errorResponse);
                    }
            );
        }

        /// <summary>
        /// Gets the leaderboard scores.
        /// </summary>
        /// <param name="body">Body.</param>
        public IEnumerator GetLeaderboardScores(LeaderboardRequest body, Action<string> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {
            // Builds "/{leaderboardId}?startIndex=..&length=..&userRange=..". For example, ID
            // "weekly" with 0, 10 and 2 gives "/weekly?startIndex=0&length=10&userRange=2". The
            // values are inserted without escaping.
            return adapter.call(
                    authToken,
                    appendEndpointPath(adapter.endpoints.GET_SCORES,
                                       string.Format("/{0}?startIndex={1}&length={2}&userRange={3}",
                                                      body.leaderboardId,
                                                      body.startIndex,
                                                      body.length,
                                                      body.userRange)
                    ),
                    null,
                    onSuccess,
                    errorResponse =>
                    {
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("GetLeaderboardScores", errorResponse);
                    }
            );
        }

        /// <summary>
        /// Gets the friends leaderboard scores.
        /// </summary>
        /// <param name="body">Body.</param>
        public IEnumerator GetFriendsLeaderboardScores(LeaderboardRequest body, Action<string> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {
            // Uses the same path format as GetLeaderboardScores but on the GET_FRIENDS_SCORES
            // endpoint. The two methods differ only in endpoint and log name.
            return adapter.call(
                    authToken,
                    appendEndpointPath(adapter.endpoints.GET_FRIENDS_SCORES,
                                       string.Format("/{0}?startIndex={1}&length={2}&userRange={3}",
                                                      body.leaderboardId,
                                                      body.startIndex,
                                                      body.length,
                                                      body.userRange)
                    ),
                    null,
                    onSuccess,
                    errorResponse =>
                    {
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("GetFriendsLeaderboardScores", errorResponse);
                    }
            );
        }

        /// <summary>
        /// Saves the score by sending the body provided.
        /// </summary>
        /// <param name="body">Body.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onFailure">On failure.</param>
        public IEnumerator SaveLeaderboardScore(SaveScoreRequest body, Action onSuccess = null, Action<HTTPResponse> onFailure = null)
        {
            // The request body is the SaveScoreRequest's ToString. The response text is discarded
            // and onSuccess receives no arguments.
            return adapter.call(
                    authToken,
                    adapter.endpoints.PUT_SCORE,
                    body.ToString(),
                    obj =>
                    {
                        if (onSuccess != null)
                            onSuccess();
                    },
                    errorResponse =>
                    {
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("SaveLeaderboardScore", errorResponse);
                    }
            );
        }
        #endregion

        #region Transactions
        /// <summary>
        /// Describes the log transactions action.
        /// </summary>
        /// <param name="transactions">Transactions.</param>
        public IEnumerator LogTransactions(Transaction[] transactions, Action onSuccess = null, Action<HTTPResponse> onFailure = null)
        {


            // The array is wrapped in a Transactions object, whose ToString becomes the request
            // body. A null array is wrapped as is.
            Transactions objTransactions = new Transactions();
            objTransactions.transactions = transactions;

            // The auth token is used twice, as the call credential and as the last path segment.
            // With a null token string.Format inserts nothing, so the path ends in a bare "/".
            return adapter.call(
                authToken,
                appendEndpointPath(adapter.endpoints.LOG_TRANSACTIONS,
                                       string.Format("/{0}", authToken)),
                    objTransactions.ToString(),
                    obj =>
                    {
                        if (onSuccess != null)
                            onSuccess();
                    },
                    errorResponse =>
                    {
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("LogTransactions", errorResponse);
                    }
            );
        }


        #endregion

        #region Users
        /// <summary>
        /// Describes the register action.
        /// </summary>
        public IEnumerator Register( Action<ArgoAuthResponse> onSuccess = null, 
                                     Action<HTTPResponse> onFailure = null)
        {


            // This call is sent with an empty token instead of the authToken field, so it does not
            // depend on UpdateAuthToken having run.
            return adapter.call(
                    string.Empty,
                    adapter.endpoints.REGISTER_USER,
                    null,
                    response =>
                    {
                        // The response is parsed into an ArgoAuthResponse only when a handler is
                        // present. Without one the response is ignored.
                        if (onSuccess != null)
                        onSuccess(JsonUtility.FromJson<ArgoAuthResponse>(response));
                    },
                    errorResponse =>
                    {
                    if (onFailure != null)
                        onFailure(errorResponse);

                    UnexpectedErrorAlert("Register", errorResponse);
                    }
            );
        }

        /// <summary>
        /// Describes the login action.
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="body">Body.</param>
        public IEnumerator Login(string provider, string body, Action<ArgoAuthResponse> onSuccess = null,
                                                               Action onConflict = null,
                                                               Action onTokenError = null, 
                                                               Action<HTTPResponse> onFailure = null)
        {

            // The provider name becomes the last path segment, and body is sent unchanged.
            return adapter.call(
                    authToken,
                    appendEndpointPath(adapter.endpoints.LOGIN,
                                       string.Format("/{0}", provider)),
                    body,
                    response =>
                    {
                        if (onSuccess != null)
                            onSuccess(JsonUtility.FromJson<ArgoAuthResponse>(response)) ;
                    },
                    errorResponse =>
                    {
                        // Two status codes go to their own handlers and return early, so neither
                        // reaches onFailure nor the error log. Any other code takes the general
                        // path below.
                        if (errorResponse.statusCode == (int)AWSAPIHandler.ErrorResponses.ProviderLoginConflict) // Conflict - account/facebook etc already exists
                        {
                            if (onConflict != null)
                                onConflict();
                            return;
                        }

                        if (errorResponse.statusCode == (int)AWSAPIHandler.ErrorResponses.ProviderTokenError) // Unauthorized - provider token rejected
                        {
                            if (onTokenError != null)
                                onTokenError();
                            return;
                        }

                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("Login", errorResponse);
                    }
            );
        }

        /// <summary>
        /// Describes the logout action.
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="body">Body.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onFailure">On failure.</param>
        public IEnumerator Logout(string provider, string body, Action<string> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {

            // The provider goes into the path as in Login, but there is no conflict or token-error
            // branch. Success passes the raw response string through.
            return adapter.call(
                    authToken,
                    appendEndpointPath(adapter.endpoints.LOGOUT,
                                       string.Format("/{0}", provider)),
                    body,
                    onSuccess,
                    errorResponse =>
                    {
                        if (onFailure != null)
                            onFailure(errorResponse);

                        UnexpectedErrorAlert("Logout", errorResponse);
                    }
            );
        }

        /// <summary>
        /// Migrates the current users Cognito ID to a newly provisioned ID and its associated details.
        /// </summary>
        /// <param name="cognitoId">Cognito Id.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onFailure">On failure.</param>
        public IEnumerator Migrate(string cognitoId, Action<ArgoAuthResponse> onSuccess = null, Action<HTTPResponse> onFailure = null)
        {

            // The Cognito ID travels in the path, and the body is an empty JSON object "{}" rather
            // than null.
            return adapter.call(
                authToken,
                appendEndpointPath(adapter.endpoints.MIGRATE,
                                   string.Format("/{0}", cognitoId)),
                "{}",
                response =>
                {
                    if (onSuccess != null)
                        onSuccess(JsonUtility.FromJson<ArgoAuthResponse>(response));
                },
                errorResponse =>
                {
                    if (onFailure != null)
                        onFailure(errorResponse);

                    UnexpectedErrorAlert("Migrate", errorResponse);
                }
            );
        }

        private void UnexpectedErrorAlert(string method, HTTPResponse errorResponse)
        {
            // Argument order: {0} is the status code and {1} is the body. For example, status 500
            // with body "x" logs "An unexpected error (x : statusCode (500) ) has occured." under
            // a tag such as "ExecuteFacade (Login)".
            Logger.Error(string.Format("ExecuteFacade ({0})", method), 
                                   string.Format("An unexpected error ({1} : statusCode ({0}) ) has occured. ",
                                   errorResponse.statusCode, errorResponse.body), Logger.LogLevel.ERRORS);
        }
        #endregion

        #region Utils

        private Endpoint appendEndpointPath(Endpoint endpoint, string suffix)
        {
            // Builds a new Endpoint with the same method and a suffixed path instead of editing
            // the entry in adapter.endpoints, so that entry keeps its base path for later calls.
            // For example, path "/scores" with suffix "/abc" gives "/scores/abc". Only method and
            // path are copied.
            return new Endpoint{
                method = endpoint.method,
                path = endpoint.path + suffix
            };
        }

        #endregion

        #region User

        public IEnumerator GetUserData(Action<string> onSuccess = null,
                                       Action<HTTPResponse> onFailure = null)
        {
            // The token is again both credential and path segment. The success handler receives
            // the reformatted string from FormatGetUserResponse, not the raw response.
            return adapter.call(
                authToken,
                appendEndpointPath(adapter.endpoints.GET_USER,
                    string.Format("/{0}", authToken)),
                null,
                (response) =>
                {
                    if (onSuccess != null)
                        onSuccess(FormatGetUserResponse(response));
                },
                errorResponse =>
                {
                    if (onFailure != null)
                        onFailure(errorResponse);

                    UnexpectedErrorAlert("GetUserData", errorResponse);
                }
            );
        }

        private string FormatGetUserResponse(string response)
        {
            // The response is an envelope whose item holds the user. The item is turned back into
            // text with ToString and re-read as UserV3, which relies on that text being JSON that
            // JsonUtility accepts.
            UserResponseV3 object_user = JsonUtility.FromJson<ApiResponse<UserResponseV3>>(response).item;
            UserV3 newUser = JsonUtility.FromJson<UserV3>(object_user.ToString());
            newUser.userData = new UserData();
            // Country and language sit at the top level of the server item but are moved into a
            // UserData object on the returned user.
            newUser.userData.country = object_user.country;
            newUser.userData.language = object_user.language; ;

            newUser.gameData = new GameData();
            // The item's game section is carried over as the gameData value.
            newUser.gameData = object_user.game;

            // Platform.OnUserDataRetrieved parses this string back into a UserV3, so its shape
            // must stay readable as UserV3.
            return newUser.ToString();
        }

        private string FormatSaveUserDataBodyStr(UserV3 user, string cognitoId, DeviceModel deviceData = null)
        {

            // devices points at the user's own array unless device data is given. In that case a
            // copy is extended, so user.Devices itself is not changed.
            Device[] devices = user.Devices;

            if (deviceData != null)
            {
                // A null device list becomes an empty list. Example: two stored devices plus
                // deviceData give a body with three, and without deviceData the two stored devices
                // are sent as they are.
                List<Device> list = devices != null ? new List<Device>(devices) : new List<Device>();
                // The DeviceModel is turned into a Device through its string form, so its
                // serialized field names must match those of Device.
                list.Add(JsonUtility.FromJson<Device>(deviceData.ToString()));
                devices = list.ToArray();
            }

            // This only logs a warning. The body is still built, with each null Facebook field
            // replaced by an empty string below.
            if (user.FacebookEmail == null)
            {
                Logger.Warning("ExecuteFacade(FormatSaveUserDataBodyStr)", 
                                    "UserV3 Facebook is null. It seems there is a problem with your model.", Logger.LogLevel.ERRORS);
            }
            var body = new UserResponseV3()
            {

                userId = user.UserId,
                facebook = new FacebookData()
                {
                    email = user.FacebookEmail != null ? user.FacebookEmail : string.Empty,
                    id = user.FacebookId != null ? user.FacebookId : string.Empty,
                    name = user.FacebookName != null ? user.FacebookName : string.Empty,
                },
                devices = devices
                                                   
            };

            // Without userData the body leaves language and country at their defaults, and without
            // gameData it leaves game unset.
            if (user.userData != null)
            {
                body.language = user.userData.language;
                body.country = user.userData.country;
            }
            if (user.gameData != null)
            {
                body.game = user.gameData;
            }

            return body.ToString();
        }

        public IEnumerator SaveUserData(UserV3 user, DeviceModel deviceData = null,
                                        Action<DateTime> onSuccess = null,
                                        Action<HTTPResponse> onFailure = null)
        {
            // The body is built now, when SaveUserData is called, so changes made to the user
            // after this call are not sent.
            return adapter.call(
                authToken,
                appendEndpointPath(adapter.endpoints.UPDATE_USER,
                                    string.Format("/{0}", authToken)),
                FormatSaveUserDataBodyStr(user, authToken, deviceData),
                response =>
                {
                    // The success response is read as ApiResponse<UserResponse> and its updatedAt
                    // string is converted with Convert.ToDateTime. A null string gives
                    // DateTime.MinValue, and a malformed one throws inside this handler.
                    if (onSuccess != null)
                        onSuccess(Convert.ToDateTime(JsonUtility.FromJson<ApiResponse<UserResponse>>(response).item.updatedAt));
                },
                errorResponse =>
                {
                    if (onFailure != null)
                        onFailure(errorResponse);

                    UnexpectedErrorAlert("SaveUserData", errorResponse);
                }
            );
        }
        #endregion

        #region Purchase
        public IEnumerator SavePurchase(string a_purchaseReceipt, Action<string> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            // The receipt is logged at VERBOSE level and then sent unchanged as the body.
            Logger.Log("started save purchase", a_purchaseReceipt, Logger.LogLevel.VERBOSE);

            // The callbacks pass straight to the adapter, so failures here are neither wrapped nor
            // logged by UnexpectedErrorAlert, unlike the calls above.
            return adapter.call(
                authToken,
                adapter.endpoints.CREATE_PURCHASE,
                a_purchaseReceipt,
                a_onSuccess,
                a_onFailure
            );
        }
        #endregion

        #region Rewards

        public IEnumerator GetRewards(Action<string> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            Logger.Log("called to get rewards",
                                Logger.LogLevel.VERBOSE);
            // As in SavePurchase, there is no body and the callbacks pass through unwrapped.
            return adapter.call(
                authToken,
                adapter.endpoints.GET_REWARDS,
                null,
                a_onSuccess,
                a_onFailure
            );
        }

        public IEnumerator RequestReward(RequestPlayerReward a_rewardRequest, Action<string> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            Logger.Log("started request reward", a_rewardRequest, Logger.LogLevel.VERBOSE);
            
            // The reward ID appears twice, once in the path and again inside the serialized
            // request body.
            return adapter.call(
                authToken,
                appendEndpointPath(adapter.endpoints.REQUEST_REWARDS,
                                    string.Format("/{0}", a_rewardRequest.rewardId)),
                a_rewardRequest.ToString(),
                a_onSuccess,
                a_onFailure
            );
        }

        public IEnumerator ClaimReward(PlayerReward a_reward, Action<string> a_onSuccess = null, Action<HTTPResponse> a_onFailure = null)
        {
            Logger.Log("started claim reward", a_reward, Logger.LogLevel.VERBOSE);

            // Only the reward's ID is used, as a path segment, and the call sends no body.
            return adapter.call(
                authToken,
                appendEndpointPath(adapter.endpoints.CLAIM_REWARDS,
                                    string.Format("/{0}", a_reward.rewardId)),
                null,
                a_onSuccess,
                a_onFailure
            );
        }

        #endregion
    }
}
