/*
 * Serializable description of a device: advertising id, platform, OS, model and client version.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class DeviceModel : BaseModel {
		public string advertisingId;
		public string platform;
		public string OS;
		public string model;
		public string clientVersion;
	}

}
