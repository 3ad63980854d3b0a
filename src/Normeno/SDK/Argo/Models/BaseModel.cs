/*
 * Base for Unity JSON models that holds a server time string, parses it on each read, and copies
 * instances through a JSON round trip.
 */
using System;
using UnityEngine;

namespace Normeno.SDK.Argo.Models
{
    [Serializable]
    public class BaseModel
    {
        // Members

        [SerializeField] private string serverTime;

        // Properties

        public DateTime ServerTime
        {
            get
            {
                // Parsed with the current culture on every read; a null string gives
                // DateTime.MinValue, and an unparseable one throws FormatException.
                return Convert.ToDateTime(serverTime);
            }
        }

        // toString

        public override string ToString()
        {
            return JsonUtility.ToJson(this);
        }

        // clone

        public T Clone<T>() where T : BaseModel
        {
            // Only fields JsonUtility serializes are copied; fields of T missing from this
            // object's JSON keep their defaults.
            return JsonUtility.FromJson<T>(JsonUtility.ToJson(this));
        }
    }
}
