/*
 * Read-only device record. Its private serialized fields are filled by deserialization, as
 * ExecuteFacade does with JsonUtility, and are exposed through getter-only properties.
 */
using UnityEngine;
using System;

using ZALVOTEC.Models;

namespace Normeno.SDK.Argo.Models
{
    [Serializable]
    public class Device : BaseModel
    {
        [SerializeField]
        private string advertisingId;
        public string AdvertisingId
        {
            get { return advertisingId; }
        }

        [SerializeField]
        private string platform;
        public string Platform
        {
            get { return platform; }
        }

        /// <summary>
        /// The field name OS is the serialized key, and the property only renames it for code.
        /// </summary>
        [SerializeField]
        private string OS;
        public string OperationalSystem
        {
            get { return OS; }
        }

        [SerializeField]
        private string model;
        public string Model
        {
            get { return model; }
        }

        [SerializeField]
        private string clientVersion;
        public string ClientVersion
        {
            get { return clientVersion; }
        }

        public Device()
        {

        }
    }
}
