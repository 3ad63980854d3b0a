/*
 * Serializable reply whose item field holds a single string.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class ArgoAuthResponse : BaseModel {
		public string item;
	}
}
