using System;
using UnityEngine;

namespace Normeno.SDK.Argo.Models
{
    /// <summary>
    /// The user record: the server's fields (named as UserResponseV3 writes them) plus the local
    /// userData and gameData parts.
    /// </summary>
    [Serializable]
    public class UserV3 : BaseModel
    {
        [SerializeField]
        private string userId;
        [SerializeField]
        private string username;
        [SerializeField]
        private string updatedAt;
        [SerializeField]
        private FacebookData facebook;
        [SerializeField]
        private Device[] devices;

        public UserData userData;
        public GameData gameData;

        public string UserId { get { return userId; } }
        public string Username { get { return username; } }
        public string FacebookId { get { return facebook != null ? facebook.id : null; } }
        public string FacebookEmail { get { return facebook != null ? facebook.email : null; } }
        public string FacebookName { get { return facebook != null ? facebook.name : null; } }
        public Device[] Devices { get { return devices; } }

        /// <summary>
        /// Parsed as the save response's updatedAt is, so the two times compare equal.
        /// </summary>
        public DateTime UpdatedAt { get { return Convert.ToDateTime(updatedAt); } }
    }
}
