using IxvoVia.Adverts.Interface;
using UnityEngine;

namespace PriraRen.Skeleton.Adverts.Data
{
    /// <summary>
    /// Fyber implementation of the <see cref="ISegmentationData" />.
    /// </summary>
    public class FyberSegmentationData : ISegmentationData
    {
        /// <see cref="ISegmentationData.SetUserConnectionType"/>
        public void SetUserConnectionType(NetworkReachability a_networkType)
        {
            // Only cellular and LAN are mapped. NotReachable leaves whatever connection was set
            // before.
            switch (a_networkType)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                {
                    // All carrier data is reported as three_g, because reachability does not tell
                    // which cellular generation is in use.
                    FyberPlugin.User.SetConnection(FyberPlugin.UserConnection.three_g);
                    break;
                }
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                {
                    FyberPlugin.User.SetConnection(FyberPlugin.UserConnection.wifi);
                    break;
                }
            }
        }

        /// <see cref="ISegmentationData.SetUserAge"/>
        public void SetUserAge(int a_age)
        {
            FyberPlugin.User.SetAge(a_age);
        }

        /// <see cref="ISegmentationData.SetUserLocation"/>
        public void SetUserLocation(double a_longitude, double a_latitude)
        {
            // Longitude and latitude come in as separate doubles; note the parameter order is
            // longitude first.
            FyberPlugin.Location location = new FyberPlugin.Location();
            location.Long = a_longitude;
            location.Lat = a_latitude;
            FyberPlugin.User.SetLocation(location);
        }

        /// <see cref="ISegmentationData.SetUserInterests"/>
        public void SetUserInterests(string[] a_interests)
        {
            FyberPlugin.User.SetInterests(a_interests);
        }

        /// <see cref="ISegmentationData.SetUserIapActivity"/>
        public void SetUserIapActivity(bool a_userHasPurchased)
        {
            FyberPlugin.User.SetIap(a_userHasPurchased);
        }

        /// <see cref="ISegmentationData.SetUserIapAmount"/>
        public void SetUserIapAmount(float a_totalAmount)
        {
            FyberPlugin.User.SetIapAmount(a_totalAmount);
        }

        /// <see cref="ISegmentationData.SetUserSessionCount"/>
        public void SetUserSessionCount(int a_numberOfSessions)
        {
            FyberPlugin.User.SetNumberOfSessions(a_numberOfSessions);
        }

        /// <see cref="ISegmentationData.SetUserAccountCreationTimestamp"/>
        public void SetUserAccountCreationTimestamp(long a_createdOn)
        {
            // Passes the account creation timestamp straight through without converting its unit.
            FyberPlugin.User.SetPsTime(a_createdOn);
        }

        /// <see cref="ISegmentationData.SetUserLastSessionTimestamp"/>
        public void SetUserLastSessionTimestamp(long a_lastSession)
        {
            FyberPlugin.User.SetLastSession(a_lastSession);
        }

        /// <see cref="ISegmentationData.SetUserDevice"/>
        public void SetUserDevice(string a_device)
        {
            FyberPlugin.User.SetDevice(a_device);
        }

        /// <see cref="ISegmentationData.SetUserAppVersion"/>
        public void SetUserAppVersion(string a_appVersion)
        {
            FyberPlugin.User.SetAppVersion(a_appVersion);
        }

        /// <see cref="ISegmentationData.SetCustomUserSegmentationValue"/>
        public void SetCustomUserSegmentationValue(string a_keyName, string a_value)
        {
            FyberPlugin.User.PutCustomValue(a_keyName, a_value);
        }

        /// <see cref="ISegmentationData.GetUserSummary"/>
        public string GetUserSummary(string[] a_customSegmentationValueKeys = null)
        {
            // Builds a readable summary of the targeting data. Each field that is set adds its own
            // line beginning with a newline, and unset fields are left out.
            string result = string.Empty;

            // A null check skips values that were never set; .Value is read only after this.
            if (FyberPlugin.User.GetConnection() != null)
            {
                result += "\nUser Connection: " + FyberPlugin.User.GetConnection().Value.ToString();
            }

            if (FyberPlugin.User.GetAge() != null)
            {
                result += "\nUser Age: " + FyberPlugin.User.GetAge().Value.ToString();
            }

            if (FyberPlugin.User.GetLocation() != null)
            {
                result += "\nUser Location, Lat: " + FyberPlugin.User.GetLocation().Lat.ToString() + ", Long: " + FyberPlugin.User.GetLocation().Long.ToString();
            }

            if (FyberPlugin.User.GetIap() != null)
            {
                result += "\nUser is iap purchaser?: " + FyberPlugin.User.GetIap().Value.ToString();
            }

            if (FyberPlugin.User.GetIapAmount() != null)
            {
                result += "\nUser total iap spend: " + FyberPlugin.User.GetIapAmount().Value.ToString();
            }

            if (FyberPlugin.User.GetNumberOfSessions() != null)
            {
                result += "\nUser Session Count: " + FyberPlugin.User.GetNumberOfSessions().Value.ToString();
            }

            if (FyberPlugin.User.GetPsTime() != null)
            {
                result += "\nUser Created: " + FyberPlugin.User.GetPsTime().Value.ToString();
            }

            if (FyberPlugin.User.GetLastSession() != null)
            {
                result += "\nUser's last session : " + FyberPlugin.User.GetLastSession().Value.ToString();
            }

            if (FyberPlugin.User.GetDevice() != null)
            {
                result += "\nUser's device: " + FyberPlugin.User.GetDevice().ToString();
            }

            if (FyberPlugin.User.GetAppVersion() != null)
            {
                result += "\nUser's App Version: " + FyberPlugin.User.GetAppVersion().ToString();
            }

            string[] interests = FyberPlugin.User.GetInterests();
            if (interests != null && interests.Length > 0)
            {
                result += "\nUser's interests: ";
                for (int i = 0; i < interests.Length; i++)
                {
                    // Leaves a trailing ", " after the last interest.
                    result += interests[i].ToString() + ", ";
                }
            }

            // Custom values cannot be listed from the SDK, so the caller has to supply the keys it
            // wants in the report.
            if (a_customSegmentationValueKeys != null)
            {
                result += "\n--- Custom Segmentation Values ---";
                for (int i = 0; i < a_customSegmentationValueKeys.Length; i++)
                {
                    // A key with no value shows an empty value.
                    result += "\nKey: " + a_customSegmentationValueKeys[i].ToString() + 
                        " Value: " + FyberPlugin.User.GetCustomValue(a_customSegmentationValueKeys[i]);
                }
            }

            // Always appended, so even when nothing is set the result is not empty.
            result += "\nEnd of report";

            return result;
        }
    }
}
