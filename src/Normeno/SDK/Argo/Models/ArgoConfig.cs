/*
 * Serializable configuration: service URLs, current and old identity pool ids, region, stage and a
 * table of named endpoints. Each Endpoint field pairs an HTTP method string with a path string,
 * one field per operation such as login, scores or rewards.
 */
namespace Normeno.SDK.Argo.Models {
	[System.Serializable]
	public class ArgoConfig : BaseModel {
		public string apiBaseUrl;
		public string cdnBaseUrl;
		public string newsletterUrl;
		public string identityPoolId;
		public string oldIdentityPoolId;
		public string region;
		public string stage;
		public Endpoints endpoints;
	}

	[System.Serializable]
	public class Endpoints : BaseModel {
		public Endpoint GET_CONFIG;
		public Endpoint GET_USER;
		public Endpoint UPDATE_USER;
		public Endpoint CREATE_PURCHASE;
		public Endpoint GET_LEADERBOARDS;
		public Endpoint GET_SCORES;
		public Endpoint PUT_SCORE;
		public Endpoint GET_FRIENDS_SCORES;
		public Endpoint LOG_TRANSACTIONS;
		public Endpoint REGISTER_USER;
		public Endpoint LOGIN;
		public Endpoint LOGOUT;
		public Endpoint MIGRATE;
		public Endpoint GET_REWARDS;
		public Endpoint REQUEST_REWARDS;
		public Endpoint CLAIM_REWARDS;
	}

	[System.Serializable]
	public class Endpoint : BaseModel {
		public string method;
		public string path;
	}

}
