using System;
using Normeno.SDK.Argo.Models;

namespace PriraRen.ArgoConfig
{
    /// <summary>
    /// The analytics part of the cloud record.
    /// </summary>
    [Serializable]
    public class AnalyticsHelperData : BaseModel
    {
        public AnalyticsHelperData Clone()
        {
            return Clone<AnalyticsHelperData>();
        }
    }
}
