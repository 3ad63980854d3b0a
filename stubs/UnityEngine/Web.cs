// Stands in for the game engine's scripting API: UnityEngine.Networking.UnityWebRequest (real HTTP, host mapping) and WWW's URL escaping.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class WWW
	{
		const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		/// Form encoding as the engine's: space as '+', reserved and non-ASCII bytes as %xx.
		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s) { return s == null ? null : WebUtility.UrlDecode(s); }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] m_data;
		public string text { get { return m_data == null ? "" : Encoding.UTF8.GetString(m_data); } }
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseCookies = false, UseProxy = false })
		{ Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		readonly byte[] m_body;
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, string> m_responseHeaders;

		public string url { get; private set; }
		public string method { get; set; }
		/// Seconds; 0 = no limit.
		public int timeout { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		UnityWebRequest(string url, string method, byte[] body, string contentType)
		{
			this.url = url;
			this.method = method;
			m_body = body;
			if (contentType != null) m_headers["Content-Type"] = contentType;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", null, null); }
		/// As the engine: the string is form-encoded and sent as application/x-www-form-urlencoded.
		public static UnityWebRequest Post(string uri, string postData)
		{
			return new UnityWebRequest(uri, "POST", Encoding.UTF8.GetBytes(WWW.EscapeURL(postData ?? "")), "application/x-www-form-urlencoded");
		}
		public static UnityWebRequest Put(string uri, string bodyData)
		{
			return new UnityWebRequest(uri, "PUT", Encoding.UTF8.GetBytes(bodyData ?? ""), null);
		}

		public void SetRequestHeader(string name, string value) { m_headers[name] = value; }

		public Dictionary<string, string> GetResponseHeaders() { return m_responseHeaders; }

		/// Nothing native to release here.
		public void Dispose() { }

		/// Does the HTTP call at once (blocking) and returns an operation that is already done.
		public AsyncOperation Send()
		{
			try { Perform(); }
			catch (Exception e) { Fail(e is UriFormatException ? "Malformed URL" : e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host"); }
			return new AsyncOperation { isDone = true };
		}

		void Fail(string message)
		{
			isNetworkError = true;
			error = message;
			responseCode = 0;
			m_responseHeaders = null;
		}

		void Perform()
		{
			// Unity has no such switch: here, with EngineHost.Internet off, every request fails as
			// an unresolvable host before any socket is opened.
			if (!EngineHost.Internet) { Fail("Cannot resolve destination host"); return; }
			var target = new Uri(url);
			string host = target.IsDefaultPort ? target.Host : target.Host + ":" + target.Port;
			string mapped = EngineHost.MapHost(target.Host);
			// Unlike Unity, a host that EngineHost maps is sent to the mapped base address, with
			// the original host kept in the Host header.
			Uri sendTo = mapped == null ? target : new Uri(mapped.TrimEnd('/') + target.PathAndQuery);
			using var req = new HttpRequestMessage(new HttpMethod(method), sendTo);
			if (mapped != null) req.Headers.Host = host;
			if (m_body != null) req.Content = new ByteArrayContent(m_body);
			foreach (var h in m_headers)
			{
				if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
				{
					req.Content ??= new ByteArrayContent(new byte[0]);
					req.Content.Headers.Remove(h.Key);
					req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			using var cts = new System.Threading.CancellationTokenSource();
			if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
			using HttpResponseMessage resp = s_client.Send(req, cts.Token);
			byte[] data = resp.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
			responseCode = (long)resp.StatusCode;
			downloadHandler.m_data = data;
			m_responseHeaders = new Dictionary<string, string>();
			foreach (var h in resp.Headers) m_responseHeaders[h.Key] = string.Join(", ", h.Value);
			foreach (var h in resp.Content.Headers) m_responseHeaders[h.Key] = string.Join(", ", h.Value);
		}
	}
}
