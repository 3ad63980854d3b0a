using UnityEngine;
using UnityEngine.Events;

namespace PriraRen.ArgoConfig
{
    /// <summary>
    /// Passes Facebook session tokens on to Argo.
    /// </summary>
    public class ArgoFacebookHelper : MonoBehaviour
    {
        [SerializeField]
        private FacebookManager m_facebookManager;

        public void RegisterWithFacebook(UnityAction<string> a_onAuth)
        {
            // Registers first, then reports an existing session at once, so callers arriving after
            // sign-in still get the token.
            m_facebookManager.AddAuthListener(a_onAuth);

            if (FacebookManager.HasValidSessionToken)
            {
                a_onAuth(FacebookManager.SessionToken);
            }
        }
    }
}
