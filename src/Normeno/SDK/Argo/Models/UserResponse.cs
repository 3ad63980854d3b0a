/*
 * Serializable user record with a Cognito id, country, timestamps kept as strings, Facebook email,
 * id and name, language, devices and game data.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class UserResponse : BaseModel {
		public string cognitoId;
		public string country;
		public string createdAt;
		public string updatedAt;
		public string facebookEmail;
		public string facebookId;
		public string facebookName;
		public string language;
		public Device[] devices;
		public GameData game;
	}
}
