using System;

namespace Normeno.SDK.Argo.Models
{
    /// <summary>
    /// Public fields are serialized by name, so renaming one changes its key.
    /// </summary>
    [Serializable]
    public class FacebookData
    {
        public string email;
        public string id;
        public string name;
    }
}
