using System;

namespace Normeno.SDK.Argo.Models
{
    /// <summary>
    /// Fields map by name, so renaming country or language changes the serialized key.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public string country;
        public string language;
    }
}
