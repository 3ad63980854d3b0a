using System;
using UnityEngine;
using Firebase.Analytics;
using System.Threading.Tasks;
using Firebase.RemoteConfig;

namespace PriraRen.Skeleton.Analytics.Managers
{
    /// <summary>
    /// Boot step that activates cached config, fetches fresh values, and tags analytics users with
    /// environment and experiment.
    /// </summary>
    public class RemoteConfigManager : AbstractBootInstance
    {        
        public enum ConfigState { NEVER, PREVIOUS_SESSION, CURRENT_SESSION }
        /// <summary>
        /// Compared against FetchTime in GetConfigState to tell this session's fetches from older
        /// ones.
        /// </summary>
        DateTime m_startDateTime;
                
        // Custom Analytics Property
        const string c_environmentUserPropertyName = "Environment";
        const string c_experimentUserPropertyName = "ExperimentID";

        public static RemoteConfigManager Instance
        {
            get;
            private set;
        }

        void Awake()
        {
            // Last Awake wins; any code using Instance before Awake sees null.
            Instance = this;
        }

        public override void Init()
        {
            // Save start Date time, to be used for Remote Config Previous Session Checks
            m_startDateTime = DateTime.Now;

            // All sessions within the main game (non-QA) are considered "LIVE" immediately
            FirebaseAnalytics.SetUserProperty(c_environmentUserPropertyName, "LIVE");
            // Only do this on initial fetch
            if (FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success)
                FirebaseRemoteConfig.ActivateFetched();

            // Online, boot waits for FetchComplete; offline, boot finishes at once on activated or
            // default values and the fetch is queued as a network task.
            if (NetworkManager.NetworkManager.Instance.InternetAvailable())
                GrabRemoteConfig(false);
            else
            {
                // Set things to default values
                NetworkManager.NetworkManager.Instance.AddNetworkManagerTask(GrabRemoteConfigTask());
                IsBootFinished = true;
            }
        }

        void GrabRemoteConfig(bool a_forceUpdate = false)
        {
            if (a_forceUpdate)
            {
                // TimeSpan.Zero skips the cache expiry so the fetch always goes to the server.
                Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
                fetchTask.ContinueWith(FetchComplete);
            }
            else
            {
                // Uses the library's default cache expiry, so a recent fetch may return cached
                // values.
                Task fetchTask = FirebaseRemoteConfig.FetchAsync();
                fetchTask.ContinueWith(FetchComplete);
            }
        }

        /// <summary>
        /// See if the current config has been fetch this session, will only reveal a
        /// PREVIOUS_SESSION after a successful fetch, it's minimum fetch time proberbly won't return
        /// correct results
        /// </summary>
        /// <returns></returns>
        public ConfigState GetConfigState()
        {
            ConfigInfo info = FirebaseRemoteConfig.Info;
            switch (info.LastFetchStatus)
            {
                case LastFetchStatus.Success:
                    // A fetch before m_startDateTime belongs to an earlier session; an equal or
                    // later time counts as this session.
                    if (DateTime.Compare(info.FetchTime, m_startDateTime) < 0)
                        return ConfigState.PREVIOUS_SESSION;
                    return ConfigState.CURRENT_SESSION;
                case LastFetchStatus.Failure:
                    // Test if there is a remote config for a previous fetch
                    if (HasPreviouslyFetchedConfig())
                        return ConfigState.PREVIOUS_SESSION;
                    return ConfigState.NEVER;
                // While a fetch is pending, the values in use are still the older ones, if any
                // exist.
                case LastFetchStatus.Pending:
                    if (HasPreviouslyFetchedConfig())
                    {
                        Debug.LogWarning("Config state is in previous, however a fetch is currently in progress. Config state expected to be updated soon");
                        return ConfigState.PREVIOUS_SESSION;
                    }
                    return ConfigState.NEVER;
            }
            // Any status not matched above is treated as never fetched.
            return ConfigState.NEVER;
        }

        /// <summary>
        /// Only reports whether reading FetchTime throws; a value that reads without error counts
        /// as a previous fetch.
        /// </summary>
        static bool HasPreviouslyFetchedConfig()
        {
            try
            {
                DateTime fetchTime = FirebaseRemoteConfig.Info.FetchTime;
            }
            catch (Exception previousSessionException)
            {
                Debug.Log("Previous session check failed : " + previousSessionException);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs as a task continuation, which may not be on Unity's main thread.
        /// </summary>
        void FetchComplete(Task fetchTask)
        {
            if (fetchTask.IsCanceled)
            {
                Debug.Log("Fetch canceled.");
            }
            else if (fetchTask.IsFaulted)
            {
                Debug.Log("Fetch encountered an error.");
            }
            else if (fetchTask.IsCompleted)
            {
                Debug.Log("Fetch completed successfully!");
            }
            
            // task might not have run, check end state
            if (!IsBootFinished)
                FirebaseRemoteConfig.ActivateFetched();

            // Set Experiment ID
            string experimentID = string.Empty;
            // If the lookup throws, experimentID stays empty and the property is set to an empty
            // string.
            TryGetConfigValue(RemoteConfigValueManager.m_experimentID, ref experimentID);
            FirebaseAnalytics.SetUserProperty(c_experimentUserPropertyName, experimentID);

            // Set whether the fetch failed, was canceled or succeeded, so boot never stalls on the
            // network.
            IsBootFinished = true;
        }

        /// <summary>
        /// Try to grab the configuration value, output on a_value
        /// </summary>
        /// <param name="a_remoteConfigValue"></param>
        /// <param name="a_value"></param>
        /// <returns>bool : If there is a config value which matches a_remoteConfigValue's name</returns>
        public bool TryGetConfigValue(RemoteConfigValueManager.RemoteConfigValue a_remoteConfigValue, ref bool a_value)
        {
            try
            {
                a_value = FirebaseRemoteConfig.GetValue(a_remoteConfigValue.Name).BooleanValue;
                return true;
            }
            catch (Exception parameterException)
            {
                LogNoParamError(a_remoteConfigValue.Name + " " + parameterException);
                return false;
            }
        }

        /// <summary>
        /// Try to grab the configuration value, output on a_value
        /// </summary>
        /// <param name="a_remoteConfigValue"></param>
        /// <param name="a_value"></param>
        /// <returns>bool : If there is a config value which matches a_remoteConfigValue's name</returns>
        public bool TryGetConfigValue(RemoteConfigValueManager.RemoteConfigValue a_remoteConfigValue, ref long a_value)
        {
            try
            {
                a_value = FirebaseRemoteConfig.GetValue(a_remoteConfigValue.Name).LongValue;
                return true;
            }
            catch (Exception parameterException)
            {
                LogNoParamError(a_remoteConfigValue.Name + " " + parameterException);
                return false;
            }
        }

        /// <summary>
        /// Try to grab the configuration value, output on a_value
        /// </summary>
        /// <param name="a_remoteConfigValue"></param>
        /// <param name="a_value"></param>
        /// <returns>bool : If there is a config value which matches a_remoteConfigValue's name</returns>
        public bool TryGetConfigValue(RemoteConfigValueManager.RemoteConfigValue a_remoteConfigValue, ref double a_value)
        {
            try
            {
                a_value = FirebaseRemoteConfig.GetValue(a_remoteConfigValue.Name).DoubleValue;
                return true;
            }
            catch (Exception parameterException)
            {
                LogNoParamError(a_remoteConfigValue.Name + " " + parameterException);
                return false;
            }
        }

        /// <summary>
        /// Try to grab the configuration value, output on a_value
        /// </summary>
        /// <param name="a_remoteConfigValue"></param>
        /// <param name="a_value"></param>
        /// <returns>bool : If there is a config value which matches a_remoteConfigValue's name</returns>
        public bool TryGetConfigValue(RemoteConfigValueManager.RemoteConfigValue a_remoteConfigValue, ref string a_value)
        {
            try
            {
                a_value = FirebaseRemoteConfig.GetValue(a_remoteConfigValue.Name).StringValue;
                return true;
            }
            catch (Exception parameterException)
            {
                LogNoParamError(a_remoteConfigValue.Name + " " + parameterException);
                return false;
            }
        }

        /// <summary>
        /// Always returns true; callers must check the value's Source themselves to tell remote
        /// values from defaults.
        /// </summary>
        public bool TryGetConfigValue(RemoteConfigValueManager.RemoteConfigValue a_remoteConfigValue, ref ConfigValue a_value)
        {
            // The config value will return a default (possibly empty) ConfigValue, if it is present then Source == ValueSource.RemoteValue
            // If it is not present then a source check could be placed.
            a_value = FirebaseRemoteConfig.GetValue(a_remoteConfigValue.Name);
            return true;
        }

        /// <summary>
        /// The message wording assumes a missing parameter, but any exception from the lookup ends
        /// up here.
        /// </summary>
        static void LogNoParamError(string a_parameterName)
        {
            Debug.LogError("The Parameter " + a_parameterName + " did not have a FirebaseRemoteConfig value available, check the Firebase console to ensure this is setup. Additionally consider creating a default value");
        }

        /// <summary>
        /// Retried by the network manager 30 seconds after the trigger, without forcing a fresh
        /// fetch.
        /// </summary>
        NetworkManager.NetworkManagerTask GrabRemoteConfigTask()
        {
            return new NetworkManager.NetworkManagerTask
            {
                m_requiredAction = () => { GrabRemoteConfig(); },
                m_taskName = "GrabRemoteConfig",
                m_timeDelayBeforeTrigger = 30f,
            };
        }
    }
}
