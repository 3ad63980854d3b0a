using System;
using ZALVOTEC.Models;

namespace Normeno.SDK.Argo.Models
{
    /// <summary>
    /// Server side receipt validation response.
    /// </summary>
    [Serializable]
    public class ReceiptValidation : BaseModel
    {
        /// <summary>
        /// Validation description.
        /// </summary>
        public string message;

        /// <summary>
        /// Server side specific validation status code.
        /// </summary>
        public string statuscode;

        /// <summary>
        /// A transaction identifier of the purchase.
        /// </summary>
        public string transactionId;

        /// <summary>
        /// The product identifier (SKU for iOS, Package ID for Android Play Store).
        /// </summary>
        public string productId;

        /// <summary>
        /// A base 64 encoded receipt from the purchase - this will be returned as is.
        /// </summary>
        public string decodedReceipt;

        /// <summary>
        /// The server time when the purchase was validated.
        /// </summary>
        public string serverTime;
    }
}
