/*
 * Serializable user record like UserResponse, but keyed by userId with a username, and Facebook
 * details grouped into one object.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class UserResponseV3 : BaseModel {
		public string userId;
		public string username;
		public string country;
		public string createdAt;
		public string updatedAt;
		public FacebookData facebook;
		public string language;
		public Device[] devices;
		public GameData game;
	}
}
