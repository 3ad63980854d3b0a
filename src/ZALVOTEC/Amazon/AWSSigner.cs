using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

using ZALVOTEC.Utils.Debugging;
using ZALVOTEC.Utils.Web;

namespace ZALVOTEC.Amazon {

/// <summary>
/// Builds an AWS Signature Version 4 for "execute-api" calls, either as an Authorization header or
/// as query parameters when the request has a "signQuery" key.
/// </summary>
public class AWSSigner
{
	// properties
	Dictionary<string, object> request;
	Dictionary<string, string> credentials;
	Dictionary<string, object> parsedPath;
	string datetime;

	/// <summary>
	/// Hashes the canonical request and, when no content hash header is given, the body.
	/// </summary>
	HashAlgorithm CanonicalRequestHashAlgorithm = HashAlgorithm.Create("SHA-256");

	public AWSSigner(Dictionary<string, object> request, Dictionary<string, string> credentials)
	{
		// The headers dictionary is later written back into the request, so callers see the added
		// Host and signing headers.
		Dictionary<string, string> headers = request.ContainsKey("headers") ? (Dictionary<string, string>)request["headers"] : new Dictionary<string, string>();


		// set private properties
		this.request = request;
		this.credentials = credentials;

		// if request method isn't defined, then throw an error (since this constructor is called from AWSAPIHandler / user -- not from within this library)
		if (!request.ContainsKey("method")) {
			Logger.Error("AWSSigner (constructor)", "Request dictionary must have a specified method ['GET','POST','PUT']",
				Logger.LogLevel.ERRORS);
			throw new ArgumentException("Request dictionary must have a specified method");
		}

		if (!headers.ContainsKey("Host") && !headers.ContainsKey("host")) {
			headers["Host"] = AWSAPIHandler.host.Replace("http://", string.Empty).Replace("https://", string.Empty);
		}
		string hostHeader = headers.ContainsKey("Host") ? "Host" : "host";

		// If no port specified and dict has port, set the port
		if(request.ContainsKey("port")) {
			// The port is appended even when the caller supplied Host, giving "host:port".
			headers[hostHeader] = string.Format("{0}:{1}", headers[hostHeader], request["port"]);
		}

		// If no hostname specified, get it from the header
		if(!request.ContainsKey("hostname") && !request.ContainsKey("host")) {
			this.request["hostname"] = headers[hostHeader];
		};

		this.request["headers"] = headers;
	}

	public Dictionary<string, object> sign()
	{
		// Parsing happens once; later calls reuse parsedPath, so the date and query stay the same
		// across a repeated sign.
		if(parsedPath == null) {prepareRequest ();}

		if(request.ContainsKey("signQuery")) {
			Dictionary<string, string> query = (Dictionary<string, string>)parsedPath["query"];
			// The signature is added to the query after signing, so it is never part of the signed
			// query string; one from an earlier sign is taken out first.
			query.Remove("X-Amz-Signature");
			query["X-Amz-Signature"] = getSignature();
		} else {
			Dictionary<string, string> headers = (Dictionary<string, string>)request["headers"];
			headers.Remove("Authorization");
			headers["Authorization"] = authHeader();
		}

		// The path is rebuilt from the parsed path and query, which now hold the signing
		// parameters.
		request["path"] = formatPath();

		Logger.Log("AWSSigner (sign)", "Request Path:", Logger.LogLevel.VERBOSE);
		// The session token may appear in the query, so it is masked before logging.
		Logger.Log("AWSSigner (sign)", redactSecrets((string)request["path"]), Logger.LogLevel.VERBOSE);

		return request;
	}

	//{ AWSSigner Helpers

	private string formatPath()
	{
		string path = (string)parsedPath["path"];
		Dictionary<string, string> query = (Dictionary<string, string>)parsedPath["query"];

		// if no query required, then return path without a query
		if(query == null) return path;

		// remove the empty key
		if(query.ContainsKey(string.Empty)) query.Remove("");
		if(query.Count <= 0) return path;

		// order alphabetically
		Dictionary<string, string> orderAlphabetically = new Dictionary<string, string>();
		List<string> keys = query.Keys.ToList();
		keys.Sort();

		// copy dictionary in alphabetical order, url encode each query string value
		foreach(string key in keys) {
			// Values are escaped once here and again by encodeRfc3986; the canonical string
			// escapes the same way, so both stay in step.
			orderAlphabetically.Add(key, Uri.EscapeDataString(query[key]));	
		}

		// return the path + ? + query
		return string.Format("{0}?{1}", path, encodeRfc3986(Util.stringifyQueryDict(orderAlphabetically)));
	}
		
	private string authHeader()
	{
		// Credential scope is "accessKey/date/region/execute-api/aws4_request".
		return string.Format("AWS4-HMAC-SHA256 Credential={0}/{1},SignedHeaders={2},Signature={3}",
			credentials["accessKeyId"], getCredentialString(), getSignedHeaders(), getSignature());
	}

	private string getSignature()
	{
		string date = getDate();

		// The signing key is chained: secret to date, region, service, "aws4_request", then the
		// string to sign.
		HMACSHA256 hmac = new HMACSHA256();

		hmac.Key = Encoding.UTF8.GetBytes (string.Format("AWS4{0}", credentials["secretAccessKey"]));
		// The date is only the first 8 characters, for example "20240101" taken from
		// "20240101T120000Z".
		byte[] dateStamp = hmac.ComputeHash(Encoding.UTF8.GetBytes(date));

		hmac.Key = dateStamp;
		byte[] regionStamp = hmac.ComputeHash(Encoding.UTF8.GetBytes(AWSAPIHandler.region));

		hmac.Key = regionStamp;
		byte[] serviceStamp = hmac.ComputeHash(Encoding.UTF8.GetBytes("execute-api"));

		hmac.Key = serviceStamp;
		byte[] kSigning = hmac.ComputeHash(Encoding.UTF8.GetBytes("aws4_request"));

		hmac.Key = kSigning;
		byte[] sig = hmac.ComputeHash(Encoding.UTF8.GetBytes(getStringToSign()));

		// return hex so we can include it!
		return ToHexString(sig, true);
	}

	/// <summary>
	/// Four lines: algorithm, timestamp, credential scope, and the hex hash of the canonical
	/// request.
	/// </summary>
	private string getStringToSign()
	{
		Logger.Log ("AWSSigner (getStringToSign)", "String To Sign:", Logger.LogLevel.VERBOSE);
		Logger.Log ("AWSSigner (getStringToSign)",
			string.Join ("\n", new string[] {
				"AWS4-HMAC-SHA256",
				getTimeDate (),
				getCredentialString (),
				ToHexString (CanonicalRequestHashAlgorithm.ComputeHash (Encoding.UTF8.GetBytes (getCanonicalString())), true)
			}),
			Logger.LogLevel.VERBOSE);

		return string.Join("\n", new string[] {
			"AWS4-HMAC-SHA256",
			getTimeDate(),
			getCredentialString(),
			ToHexString(CanonicalRequestHashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(getCanonicalString())), true)
		});
	}

	private string getCanonicalString()
	{
		if(parsedPath == null) {prepareRequest ();}

		string path = (string)parsedPath["path"];
		Dictionary<string, string> query = (Dictionary<string, string>)parsedPath["query"];
		Dictionary<string, string> headers = (Dictionary<string, string>)request["headers"];

		string queryString = string.Empty;
		string payloadHash = string.Empty;

		// if no content sha256 in headers, build from body
		if (headers.ContainsKey ("X-Amz-Content-Sha256"))
			payloadHash = headers ["X-Amz-Content-Sha256"];
		else if (headers.ContainsKey ("x-amz-content-sha256"))
			payloadHash = headers ["x-amz-content-sha256"];
		else 
			payloadHash = ToHexString (CanonicalRequestHashAlgorithm.ComputeHash (request.ContainsKey ("body") && request["body"] != null ? Encoding.UTF8.GetBytes ((string)request["body"]) : Encoding.UTF8.GetBytes(string.Empty)), true);

		// load query path arguments, sorted alphabetically by rfc conformant
		if(query != null && query.Count > 0) {

			// order alphabetically
			List<string> keys = query.Keys.ToList();
			keys.Sort(StringComparer.Ordinal);

			// copy dictionary in alphabetical order, url encode each query string value
			Dictionary<string, string> orderAlphabetically = new Dictionary<string, string> ();
			foreach (string key in keys) {
				orderAlphabetically.Add (key, Uri.EscapeDataString (query [key]));
			}
				
			// encode rfc3986 and stringify dictionary
			queryString = encodeRfc3986(Util.stringifyQueryDict(orderAlphabetically));
		}

		// if a path is specified build it, by remove extra slashes and adding a slash
		if(path != "/") {

			// remove any duplicate slashes
			path = new System.Text.RegularExpressions.Regex(@"\/{2,}").Replace(path, "/");

			// add a slash if there isnt one already
			if(path.Length > 0 && path[0] != '/') path = string.Format("/{0}", path);

		}

		/*  1. HTTP Verb
		 	2. CanonicalURI
		 	3. CanonicalQueryString
		 	4. CanonicalHeaders
		 	5. (double newline)
			6. SignedHeaders
			7. HexEncode(Hash(RequestPayload))
		*/

		// output debug canonical string
		Logger.Log ("AWSSigner (getCanonicalString)", "Canonical String:", Logger.LogLevel.VERBOSE);
		Logger.Log ("AWSSigner (getCanonicalString)", 
			redactSecrets (string.Join ("\n", new string[] {
				(string)request ["method"],
				path,
				queryString,
				string.Format ("{0}\n", getCanonicalHeaders ()),
				getSignedHeaders (),
				payloadHash
			})),
			Logger.LogLevel.VERBOSE);

		// generate a canonical request
		return string.Join ("\n", new string[] {
			(string)request ["method"],
			path,
			queryString,
			string.Format ("{0}\n", getCanonicalHeaders ()),
			getSignedHeaders (),
			payloadHash
		});
	}

	private string getCanonicalHeaders()
	{
		// order our headers alphebetically (lower)
		SortedDictionary<string, string> sortedHeaders = new SortedDictionary<string, string> ((Dictionary<string, string>)request ["headers"]);
		List<string> headersAlpha = new List<string>(); 

		// parse collection loading
		foreach (KeyValuePair<string, string> entry in sortedHeaders)
			headersAlpha.Add(string.Format("{0}:{1}", entry.Key.ToLower(), new Regex (@"\s+").Replace(entry.Value.Trim(), " ")));

		// join with new lines, then return canonical headers
		return string.Join ("\n", headersAlpha.ToArray());
	}

	/// <summary>
	/// Must run before signing, since it adds the date, token and content headers that are then
	/// included in the signed header list.
	/// </summary>
	private void prepareRequest()
	{
		parsePath();

		// headers and query dictionary
		Dictionary<string, string> query = null;
		Dictionary<string, string> headers = (Dictionary<string, string>)request ["headers"];

		// if we are doing a query request
		if(request.ContainsKey("signQuery")) {

			// An empty parsed query is replaced with a new dictionary, so the signing fields
			// always have somewhere to go.
			query = parsedPath["query"] == null || ((Dictionary<string, string>)parsedPath["query"]).Count <= 0 ? new Dictionary<string, string>() : (Dictionary<string, string>)parsedPath["query"];

			// keep the signing query on the parsed path
			parsedPath["query"] = query;

			// if the session token exists, insert a new property
			if(credentials.ContainsKey("sessionToken")) {
				query["X-Amz-Security-Token"] = credentials["sessionToken"];
			}

			// use our pre-defined datatime for testing, otherwise set query property
			if(query.ContainsKey("X-Amz-Date")) {
				// A date already present is used as is, so the signature stays reproducible.
				datetime = query["X-Amz-Date"];
			} else {
				query["X-Amz-Date"] = getTimeDate();
			}

			// generate our signature
			query["X-Amz-Algorithm"] = "AWS4-HMAC-SHA256";
			query["X-Amz-Credential"] = string.Format("{0}/{1}", credentials["accessKeyId"], getCredentialString());
			// Computed before the signature is added and while the headers still lack
			// Authorization.
			query["X-Amz-SignedHeaders"] = getSignedHeaders();

		// if no query signature required
		} else if(!request.ContainsKey("doNotModifyHeaders")) {

			// has a body, and does not have a content type set, then explicity set a content type
			if( request.ContainsKey("body") && 
				request.ContainsKey("body") && request["body"] != null &&
				!headers.ContainsKey("Content-Type") && !headers.ContainsKey("content-type") ) {

				// Only added when there is a body and no Content-Type header in either casing.
				headers["Content-Type"] = "application/x-www-form-urlencoded; charset=utf-8";
			}

			if(request.ContainsKey("body") && request["body"] != null && !headers.ContainsKey("Content-Length") && !headers.ContainsKey("content-length")) {
					// The length is counted in UTF-8 bytes, not characters; "é" counts as 2.
					headers["Content-Length"] = Encoding.UTF8.GetBytes ((string)request["body"]).Count().ToString();
			}

			if(credentials.ContainsKey("sessionToken") && !headers.ContainsKey("X-Amz-Security-Token") && !headers.ContainsKey("x-amz-security-token")) {
				headers["X-Amz-Security-Token"] = credentials["sessionToken"];
			}

			// use our pre-defined datatime for testing, otherwise set query property
			if(headers.ContainsKey("X-Amz-Date")) {
				datetime = headers["X-Amz-Date"];
			} else {
				headers["X-Amz-Date"] = getTimeDate();
			}

			// remove
			headers.Remove("Authorization");
			// An old Authorization header would otherwise be listed in SignedHeaders and hashed.
			headers.Remove("authorization");
		}
	}

	private string getDate()
	{
		// Assumes the "yyyyMMddTHHmmssZ" form; a shorter preset X-Amz-Date would throw here.
		return getTimeDate().Substring (0, 8);
	}

	private string getCredentialString()
	{
		return string.Format("{0}/{1}/{2}/aws4_request", getDate(), AWSAPIHandler.region, "execute-api");
	}

	private string getSignedHeaders()
	{
		Dictionary<string, string> headers = (Dictionary<string, string>)request ["headers"];
		List<string> headerNames = new List<string>();

		// load headers, store keys in a list + toLower every key
		foreach (KeyValuePair<string, string> entry in headers)
			headerNames.Add(entry.Key.ToLower());

		// sort alphebetically
		headerNames.Sort ();

		// return as a semicolon seperated string
		return string.Join(";", headerNames.ToArray());
	}

	private string getTimeDate()
	{
		Dictionary<string, string> headers = (Dictionary<string, string>)request ["headers"];
		DateTime now = DateTime.UtcNow;

		// if nothing set in getTimeDate(), generate
		if(datetime == null) {

			// A Date header overrides the clock; it is read as UTC (a GMT date stays GMT) in the
			// invariant culture and may throw on text it cannot read.
			if(headers.ContainsKey("Date")) now = DateTime.Parse(headers["Date"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
			else if (headers.ContainsKey("date")) now = DateTime.Parse(headers["date"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

			// replace certain chars in a date
			datetime = new Regex (@"[:\-]|\.\d{3}").Replace (DateTime.SpecifyKind (now, DateTimeKind.Utc).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), "");
		}

		return datetime;
	}

	private void parsePath()
	{
		// non-parsed path
		string path = request.ContainsKey("path") ? (string)request["path"] : "/";
		int queryIx = path.IndexOf("?");

		// remove query if detected in url
		Dictionary<string, string> query = null;
		if(queryIx >= 0) {
			// Query pairs with an empty value are dropped by parseQueryString.
			query = Util.parseQueryString (path.Substring(queryIx + 1, path.Length - queryIx - 1));
			path = path.Substring (0, queryIx);
		}

		// escape path correctly (except ',/ and spaces)
		if (new Regex (@"[^0-9A-Za-z!'()*\-._~%/]").Match(path).Success) {
			// Each segment is unescaped and then escaped again, so existing %XX sequences are not
			// escaped twice.
			string[] split = path.Split ('/');

			// url encode properly
			for(int i = 0; i < split.Length; i++) split[i] = Uri.EscapeDataString(Uri.UnescapeDataString(split[i]));

			// join back
			path = string.Join ("/", split);
		}

		parsedPath = new Dictionary<string, object> {
			{ "path", path },
			{ "query", query }
		};
	}

	/// <summary>
	/// Escapes the characters ! ' ( ) * that EscapeDataString may leave alone; for example "("
	/// becomes "%28".
	/// </summary>
	private string encodeRfc3986 (string urlEncodedString)
	{
		Regex regex = new Regex (@"[!'()*]");

		foreach (char c in urlEncodedString) {
			// match any non-standard chars
			if(regex.IsMatch(c.ToString())) {
				int value = c;
				// Replace changes every occurrence at once, so later matches of the same character
				// do nothing.
				urlEncodedString = urlEncodedString.Replace(c.ToString(), string.Format("%{0}", value.ToString("X2")));
			}
		}

		return urlEncodedString;
	}

	// hide the session token in debug output
	private string redactSecrets (string text)
	{
		if (text == null || credentials == null || !credentials.ContainsKey("sessionToken") || string.IsNullOrEmpty(credentials["sessionToken"]))
			return text;

		string token = credentials["sessionToken"];
		// Both the raw and the URL-escaped token are masked, since the query carries the escaped
		// form.
		return text.Replace(token, "[hidden]").Replace(Uri.EscapeDataString(token), "[hidden]");
	}

	// utility public util
	public string ToHexString(byte[] data, bool lowercase)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			sb.Append(data[i].ToString(lowercase ? "x2" : "X2"));
		}
		return sb.ToString();
	}
	//}
}
}
