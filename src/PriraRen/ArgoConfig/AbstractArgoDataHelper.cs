using Normeno.SDK.Argo.Models;
using UnityEngine;

namespace PriraRen.ArgoConfig
{
    /// <summary>
    /// Moves the game's local data into a cloud user record and back.
    /// </summary>
    public abstract class AbstractArgoDataHelper : MonoBehaviour
    {
        public abstract void LoadLocalDataIntoUserObject(UserV3 a_user);
        public abstract void SetDataFromCloud(UserV3 a_user);
    }
}
