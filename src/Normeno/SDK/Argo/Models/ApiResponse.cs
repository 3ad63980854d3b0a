/*
 * Serializable reply holding either one item of type T or an array of them.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class ApiResponse<T> : BaseModel {
		public T item;

		public T[] items;
	}
}
