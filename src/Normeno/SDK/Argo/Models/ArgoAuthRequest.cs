/*
 * Serializable request body carrying an auth token and a provider token.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class ArgoAuthRequest : BaseModel {
		public string authToken;
		public string providerToken;
	}
}
