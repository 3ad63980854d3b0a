/*
 * Serializable transaction models. ExecuteFacade.LogTransactions wraps a Transaction array in
 * Transactions and sends that wrapper's string form as the request body.
 */
using UnityEngine;
using System;
using ZALVOTEC.Models;

namespace Normeno.SDK.Argo.Models
{
    [Serializable]
    public class Transaction : BaseModel
    {
        public string configID;
        public string[] receivedItemIDs;
        public string sourceItemID;
        /// <summary>
        /// The timestamp stays a string, and nothing here parses it.
        /// </summary>
        public string timestamp; //timestamp of when the transaction was made
        public string uniqueID;
        
        public Transaction()
        {
        }
    }

    [Serializable]
    public class Transactions : BaseModel
    {
        public Transaction[] transactions;

        public Transactions()
        {
        }
    }
}
