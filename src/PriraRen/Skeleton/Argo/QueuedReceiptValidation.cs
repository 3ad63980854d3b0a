/*
 * Holds one purchase receipt and its callbacks until ArgoManager can send it for validation.
 */
using System;
using Normeno.SDK.Argo;
using UnityEngine;
using ZALVOTEC.Models;

namespace PriraRen.Skeleton.Argo
{
    public class QueuedReceiptValidation
    {
        public string m_unityReceipt;
        public Action<string> onSuccess;
        public Action<HTTPResponse> onFailure;
    }
}
