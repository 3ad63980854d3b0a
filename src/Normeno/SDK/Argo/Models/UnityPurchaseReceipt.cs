/*
 * Serializable purchase receipt that holds the store, transaction ID and payload as public
 * strings.
 */
using System;
using ZALVOTEC.Models;
namespace Normeno.SDK.Argo.Models
{

    /// <summary>
    /// Unity purchase receipt model
    /// </summary>
    [Serializable]
    public class UnityPurchaseReceipt : BaseModel { 

		public string Store;
		public string TransactionID;
		public string Payload;


		public UnityPurchaseReceipt()
		{
			
		}


	}

}
