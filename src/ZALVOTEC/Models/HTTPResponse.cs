using System.Collections.Generic;

namespace ZALVOTEC.Models {
	/// <summary>
	/// A plain value type; headers can be null, and ToString then shows them empty.
	/// </summary>
	public struct HTTPResponse {
		/// <summary>
		/// The body of the HTTPResponse
		/// </summary>
		public string body;

		/// <summary>
		/// HTTPResponse headers
		/// </summary>
		public Dictionary<string, string> headers;

		public string requestUrl;

		/// <summary>
		/// HTTP status.
		/// </summary>
		public int statusCode;
		public string unityError;

		public override string ToString() {
			// The format indices do not follow argument order; {4} is the request URL.
			return string.Format("{{\nrequestURL: {4},\nstatusCode: {0},\n headers: {1},\n body: {2},\n errors:{3}\n}}", statusCode.ToString(), ZALVOTEC.Utils.Web.Util.stringifyDict(headers ?? new Dictionary<string, string>()), body, unityError, requestUrl );
		}
	}
}
