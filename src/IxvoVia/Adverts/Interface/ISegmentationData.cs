using UnityEngine;

namespace IxvoVia.Adverts.Interface
{
    /// <summary>
    /// What the advert provider is told about the user, for targeting.
    /// </summary>
    public interface ISegmentationData
    {
        void SetUserConnectionType(NetworkReachability a_networkType);
        void SetUserAge(int a_age);
        /// <summary>
        /// Longitude is the first argument and latitude the second; swapping them still compiles.
        /// </summary>
        void SetUserLocation(double a_longitude, double a_latitude);
        void SetUserInterests(string[] a_interests);
        void SetUserIapActivity(bool a_userHasPurchased);
        void SetUserIapAmount(float a_totalAmount);
        void SetUserSessionCount(int a_numberOfSessions);
        void SetUserAccountCreationTimestamp(long a_createdOn);
        void SetUserLastSessionTimestamp(long a_lastSession);
        void SetUserDevice(string a_device);
        void SetUserAppVersion(string a_appVersion);
        void SetCustomUserSegmentationValue(string a_keyName, string a_value);
        /// <summary>
        /// Callers may omit the keys argument, in which case implementations receive null.
        /// </summary>
        string GetUserSummary(string[] a_customSegmentationValueKeys = null);
    }
}
