using System.Collections.Generic;
using System.Globalization;
using Amazon.Runtime;
using Xunit;
using ZALVOTEC.Amazon;

namespace Game.Tests
{
	public class SignerTests
	{
		// The reference values of shared/signer-vectors.md (botocore's SigV4Auth).
		[Theory]
		[InlineData("GET", "/prod/scores/lb1?startIndex=0&length=10&userRange=2", null, "37c0ce40e94386b852dc9369801281d84d5bf3b24dd8acc909678473a32a7706")]
		[InlineData("PUT", "/prod/users/tok", "{\"a\":1}", "08c15351e450117da9c625ea4636b9201262ad8c2432b8f50b7f36df872d3e2f")]
		[InlineData("GET", "/prod/x?alpha=1&Zeta=2", null, "cf1345a3e0372997066a1f3ef26f3c39f8093812c0ac4d9f6e9e5c74893b6556")]
		public void SignsAsSigV4(string a_method, string a_path, string a_body, string a_signature)
		{
			new AWSAPIHandler("abc123.execute-api.us-east-1.amazonaws.com", "us-east-1", new ImmutableCredentials("AKIDEXAMPLE", "wJalrXUtnFEMI/K7MDENG+bPxRfiCYEXAMPLEKEY", "TOKEN123"));
			// The fixed X-Amz-Date keeps each expected signature reproducible.
			Dictionary<string, object> request = new Dictionary<string, object>
			{
				{ "path", a_path }, { "method", a_method },
				{ "headers", new Dictionary<string, string> { { "X-Amz-Date", "20150830T123600Z" } } }
			};
			// Without a body, content-length and content-type are not signed, as the second
			// assertion checks.
			if (a_body != null)
				request.Add("body", a_body);
			Dictionary<string, string> credentials = new Dictionary<string, string>
			{
				{ "accessKeyId", "AKIDEXAMPLE" }, { "secretAccessKey", "wJalrXUtnFEMI/K7MDENG+bPxRfiCYEXAMPLEKEY" }, { "sessionToken", "TOKEN123" }
			};

			string authorization = ((Dictionary<string, string>)new AWSSigner(request, credentials).sign()["headers"])["Authorization"];

			Assert.EndsWith("Signature=" + a_signature, authorization);
			// The trailing comma pins the end of the list, so an extra signed header fails.
			Assert.Contains(a_body == null ? "SignedHeaders=host;x-amz-date;x-amz-security-token," : "SignedHeaders=content-length;content-type;host;x-amz-date;x-amz-security-token,", authorization);
		}

		// A GMT Date header read under a culture with another calendar, a lowercase host with a port, a null body.
		[Fact]
		public void SignsFromTheDateHeaderUnderAnyCulture()
		{
			new AWSAPIHandler("abc123.execute-api.us-east-1.amazonaws.com", "us-east-1", new ImmutableCredentials("AKIDEXAMPLE", "secret", "TOKEN123"));
			Dictionary<string, object> request = new Dictionary<string, object>
			{
				{ "path", "/prod/x" }, { "method", "GET" }, { "port", 443 }, { "body", null },
				{ "headers", new Dictionary<string, string> { { "Date", "Sun, 30 Aug 2015 12:36:00 GMT" }, { "host", "abc123.execute-api.us-east-1.amazonaws.com" } } }
			};
			CultureInfo culture = CultureInfo.CurrentCulture;
			// th-TH uses the Buddhist calendar, so a culture-dependent date parse or format would
			// shift the year.
			CultureInfo.CurrentCulture = new CultureInfo("th-TH");
			try
			{
				Dictionary<string, object> signed = new AWSSigner(request, new Dictionary<string, string> { { "accessKeyId", "AKIDEXAMPLE" }, { "secretAccessKey", "secret" } }).sign();
				// The Date header becomes a Gregorian X-Amz-Date, whatever the current culture.
				Assert.Equal("20150830T123600Z", ((Dictionary<string, string>)signed["headers"])["X-Amz-Date"]);
				// The request's port is appended to the host.
				Assert.Equal("abc123.execute-api.us-east-1.amazonaws.com:443", signed["hostname"]);
			}
			finally
			{
				// Restoring in finally keeps a failed assertion from leaving th-TH set for later
				// tests.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
