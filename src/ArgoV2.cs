using System;
using System.Collections.Generic;
using UnityEngine;

using Normeno.SDK.Argo;

using Normeno.SDK.Argo.Unity;
using Normeno.SDK.Argo.Models;

/// <summary>
/// Example component that initialises the SDK and then exercises the leaderboard and login calls.
/// </summary>
public class ArgoV2 : MonoBehaviour
{
    public bool m_loginWithFacebook;

    public string m_accessToken = String.Empty;
    public ArgoUnitySDK m_argo;


    public ArgoV2()
    {
       
    }

    void Start()
    {
        
        Debug.Log(Application.persistentDataPath);

        // The handlers are attached before Init so that the completion and failure callbacks are
        // not missed.
        m_argo.OnInitComplete += OnPlatformReady;
        m_argo.onInitFailed += OnInitFailed;
        m_argo.OnForceUpdate += () => {
            Debug.LogError("Force update required");

        };

        m_argo.Init();
    }

 

    private void OnInitFailed()
    {
        Debug.LogError("Platform init failed");
    }

    protected void OnPlatformReady(ArgoUnitySDK.APIStatus status, Dictionary<ArgoAuthFacade.Providers, string> providersIds)
    {
        Debug.LogWarning("Platform Init Complete!!!");

        // Let's have a log for the status
        Debug.Log("Platform ready with status : " + status);

        Debug.Log("Providers:");
        Debug.Log(providersIds.Count);
        ZALVOTEC.Utils.Debugging.DebugHelper.DebugDict(providersIds);

       

        // For example we can get the list of leaderboards IDs after the init is complete

        m_argo.GetLeaderboardsConfig((configs) =>
        {
            // With no leaderboards there are no friends scores to ask for.
            if (configs.Length == 0)
                return;
            LeaderboardConfig config = configs[0];
            // For example, let's retrieve the friends scores of the first leaderboard with 10 entries

            m_argo.GetFriendsLeaderboardScores(config.leaderboardId,
                                                      0,
                                                      10,
                                                      0,
                                                      (leaderboard) =>
                                                      {
                                                          Debug.Log(leaderboard.ToString());
                                                      }, (error) =>
                                                      {
                                                          OnErrorResponse(error.statusCode, () => {
                                                              Debug.Log("General error happened");
                                                          });
                                                      });
        }, (error) =>
        {
            OnErrorResponse(error.statusCode, () => {
                Debug.Log("General error happened");
            });
        });

        // Login runs in parallel with the leaderboard request above. Neither one waits for the
        // other.
        if (m_loginWithFacebook)
        {
            // Once the init is complete, we can now log a player (assuming his provider have been set and the token is correct)
            m_argo.Login(ArgoAuthFacade.Providers.facebook, m_accessToken, (lStatus) =>
            {
                if (lStatus == ArgoAuthFacade.LoginStatus.Success)
                {
                    Debug.Log("Login successful");
                }

                if (lStatus == ArgoAuthFacade.LoginStatus.TokenExpired)
                {
                    Debug.Log("Login failed, update provider token and try again");
                }
            }, (error) =>
            {
                OnErrorResponse(error.statusCode, () => {
                    Debug.Log("General error happened");
                });
            });
        }
    }

    private void OnErrorResponse(int errorCode, Action callback)
    {
        // A connection failure has its own status code, as opposed to an HTTP error.
        if (errorCode == (int)ZALVOTEC.Amazon.AWSAPIHandler.ErrorResponses.ConnectionFailure)
        {
            Debug.Log("Connection failed");
        }
        else
        {
            if (callback != null)
                callback();
        }
    }
}
