/*
 * Sends signed HTTPS requests to an AWS API Gateway endpoint from a Unity coroutine and reports
 * each outcome through success or failure callbacks. Request asks GetRequest to sign the path,
 * method and body with AWSSigner through calculateSignature. buildRequest then turns the signed
 * hostname, path and headers into a UnityWebRequest, and Request sends it and hands the copied
 * result to Resolve. Host, region and credentials are static, so each new handler replaces them
 * for every instance. The signature and requestMethod fields belong to each instance and must be
 * set by GetRequest before buildRequest reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Amazon.Runtime;
using ZALVOTEC.Utils.Debugging;
using UnityEngine.Networking;
using ZALVOTEC.Models;
using Logger = ZALVOTEC.Utils.Debugging.Logger;

namespace ZALVOTEC.Amazon
{
    public class AWSAPIHandler
    {
        /// <summary>
        /// Static, so every constructor call overwrites it for all handlers.
        /// </summary>
        public static string host = string.Empty;
        public static string region = string.Empty;

        /// <summary>
        /// Service name that AWS Signature Version 4 uses for API Gateway.
        /// </summary>
        public const string SERVICE = "execute-api";

        /// <summary>
        /// Read by calculateSignature on every request, so all instances sign with the credentials
        /// of the most recently constructed handler.
        /// </summary>
        private static ImmutableCredentials credentials;

        /// <summary>
        /// Signer output holding at least "headers", "hostname" and "path", which GetRequest reads
        /// right after calculateSignature replaces it on each request.
        /// </summary>
        private Dictionary<string, object> signature;
        /// <summary>
        /// Set by GetRequest and read by buildRequest to choose which UnityWebRequest factory to
        /// use.
        /// </summary>
        private Method requestMethod;

        /// <summary>
        /// -1 is synthetic and produced by Resolve when no response arrived; the others match HTTP
        /// status codes, e.g. a 409 response equals (int)ProviderLoginConflict.
        /// </summary>
        public enum ErrorResponses
        {
            ConnectionFailure = -1,
            ProviderLoginConflict = 409,
            ProviderTokenError = 401
        }

        public enum Method
        {
            GET,
            POST,
            PUT,
            DELETE
        }

        /// <summary>
        /// Because these targets are static, constructing a second handler changes where and how an
        /// existing handler signs.
        /// </summary>
        public AWSAPIHandler(string _host, string _region, ImmutableCredentials _credentials)
        {
            host = _host;
            region = _region;
            credentials = _credentials;
        }

        /// <summary>
        /// Makes the request to the specific API.
        /// </summary>
        /// <returns>The request.</returns>
        /// <param name="path">Path.</param>
        /// <param name="method">Method.</param>
        /// <param name="authToken">Auth token.</param>
        /// <param name="body">Body.</param>
        public IEnumerator Request(
            string path, 
            Method method, 
            string authToken, 
            string body = null, 
            System.Action<string> onSuccess = null, 
            System.Action<HTTPResponse> onFailure = null
        )
        {
            switch (method)
            {
                case Method.GET:
                case Method.PUT:
                case Method.DELETE:
                    // Signing and building happen synchronously here; nothing goes over the
                    // network until Send.
                    UnityWebRequest www = GetRequest(path, method, body);
                    // A PUT or DELETE without a body gets no request: it fails as a request that
                    // got no response.
                    if (www == null)
                    {
                        Resolve(onSuccess, onFailure, null, string.Format("Body cannot be null for {0} request.", method));
                        yield break;
                    }
                    // A null token just omits the header; it is set after signing and never passed
                    // to the signer, so it is not part of the signature.
                    if (authToken != null)
                        www.SetRequestHeader("authToken", authToken);

                    // UnityWebRequest.timeout is in seconds.
                    www.timeout = 10;

                    // Suspends the coroutine until the request completes or fails.
                    yield return www.Send();
                    // Only transport failures land here; HTTP error statuses such as 401 or 409
                    // still carry a response and go through FormatResponse below.
                    if (www.isNetworkError)
                    {
                        Resolve(onSuccess, onFailure, null, www.error);
                        www.Dispose();
                        yield break;
                    }

                    // FormatResponse copies every needed value into the struct before Dispose
                    // frees the request.
                    Resolve(onSuccess, onFailure, FormatResponse(www));
                    www.Dispose();
                    break;
            }
        }

        /// <summary>
        /// Only status 200 counts as success, and onSuccess receives just the body; any other code,
        /// including 201 or 204, reaches onFailure with the whole HTTPResponse. Either callback may
        /// be null, in which case the outcome is only logged.
        /// </summary>
        private void Resolve( System.Action<string> onSuccess = null, System.Action<HTTPResponse> onFailure = null, HTTPResponse? _response = null, string networkError = null)
        {
            // A null response means a network error. Its statusCode is
            // ErrorResponses.ConnectionFailure (-1), so callers can tell it apart from HTTP codes.
            if (_response == null)
            {
                if (onFailure != null)
                {
                    Logger.Error("AWSAPIHandler (Resolve)", "Failure response (networkError)", Logger.LogLevel.LOG);
                    onFailure(new HTTPResponse
                    {
                        body = networkError,
                        unityError = networkError,
                        statusCode = (int)ErrorResponses.ConnectionFailure
                    });
                }
                return;
            }

            // The null case returned above, so this unwrap of the nullable cannot throw.
            HTTPResponse response = (HTTPResponse)_response;

            Logger.Log("AWSAPIHandler (Resolve)", string.Format("API Response: {0}", response.ToString()), Logger.LogLevel.VERBOSE);
            if (response.statusCode == 200)
            {
                Logger.Log("AWSAPIHandler (Resolve)", "Success response", Logger.LogLevel.LOG);
                if (onSuccess != null)
                    onSuccess(response.body);
            }
            else
            {
                if (onFailure != null)
                {
                    Logger.Error("AWSAPIHandler (Resolve)", "Failure response", Logger.LogLevel.LOG);
                    onFailure(response);
                }
            }
        }

        /// <summary>
        /// Calculates the signature using AWSSigner.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="method">Method.</param>
        /// <param name="body">Body.</param>
        private void calculateSignature(string path, string method, string body = null)
        {
            // Ensures a leading slash: "users" becomes "/users", while "/users" stays as it is.
            // The path must be non-empty because path[0] is read.
            path = path[0] == '/' ? path : string.Format("/{0}", path);

            Dictionary<string, object> signatureProps = new Dictionary<string, object>
            {
                { "path", path },
                { "method", method.ToString() }
            };

            // GET requests normally pass null, so no body is signed for them.
            if (body != null)
                signatureProps.Add("body", body);

            // Copied from the static field at signing time, so these reflect the latest
            // constructor call.
            Dictionary<string, string> creds = new Dictionary<string, string>
            {
                { "accessKeyId", credentials.AccessKey },
                { "secretAccessKey", credentials.SecretKey },
                { "sessionToken", credentials.Token }
            };

            signature = new AWSSigner(signatureProps, creds).sign();
        }

        /// <summary>
        /// Gets the request.
        /// </summary>
        /// <returns>The request.</returns>
        /// <param name="path">Path.</param>
        private UnityWebRequest GetRequest(string path, Method method, string body = null)
        {
            // Only GET may go without a body; for any other method a null here makes Request
            // report a connection failure with this message.
            if (method != Method.GET && body == null)
            {
                Logger.Error("AWSAPIHandler (GetRequest)", string.Format("Body cannot be null for {0} request.", method.ToString()), Logger.LogLevel.ERRORS);
                return null;
            }

            // Must come before buildRequest, which switches on this field instead of taking the
            // method as a parameter.
            requestMethod = method;

            calculateSignature(path, method.ToString(), body);

            // The cast does not copy, so the Remove calls in buildRequest trim this same
            // dictionary inside signature.
            Dictionary<string, string> headers = (Dictionary<string, string>)signature["headers"];

            string requestUrl = string.Format("https://{0}{1}",
                                      (string)signature["hostname"],
                                      (string)signature["path"]);
            
            DebugUrl(requestUrl);

            return buildRequest(requestUrl, headers, body);
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The request.</returns>
        /// <param name="endpointUrl">Endpoint URL.</param>
        /// <param name="headers">Headers.</param>
        /// <param name="body">Body.</param>
        private UnityWebRequest buildRequest(string endpointUrl, Dictionary<string, string> headers, string body)
        {
            UnityWebRequest req = null;

            // Percent-escapes are decoded first, e.g. "%20" becomes a space.
            endpointUrl = WWW.UnEscapeURL(endpointUrl);

            switch (requestMethod)
            {
                case Method.GET:
                    req = UnityWebRequest.Get(endpointUrl);

                    //  Removes the Host request header used for the signature.
                    //  Setting the host Request header is not possible in unity.
                    headers.Remove("Host");
                    break;
                
                case Method.POST:
                    Logger.Error("AWSAPIHandler (buildRequest)", "Post request should never be caught in here. Something went terribly wrong", Logger.LogLevel.ERRORS);
                    req = UnityWebRequest.Post(endpointUrl, body);
                    headers.Remove("Host");
                    headers.Remove("Content-Length");
                    break;
                
                case Method.PUT:
                    // The body is attached as upload data. Content-Length is dropped because
                    // UnityWebRequest manages that header itself and does not allow setting it.
                    req = UnityWebRequest.Put(endpointUrl, body);
                    headers.Remove("Host");
                    headers.Remove("Content-Length");
                    break;

                case Method.DELETE:
                    // Built as a PUT so the signed body is sent, then given its own method.
                    req = UnityWebRequest.Put(endpointUrl, body);
                    req.method = "DELETE";
                    headers.Remove("Host");
                    headers.Remove("Content-Length");
                    break;
                default:
                    break;
            }

            // Every signed header left after the removals is copied onto the request.
            foreach (var header in headers)
            {
                req.SetRequestHeader(header.Key, header.Value);
            }

            return req;
        }

        private HTTPResponse FormatResponse(UnityWebRequest response)
        {
            // responseCode is a long and is narrowed to int here.
            return new HTTPResponse
            {
                requestUrl = response.url,
                statusCode = (int)response.responseCode,
                headers = response.GetResponseHeaders(),
                body = response.downloadHandler.text,
                unityError = response.error
            };
        }

        /// <summary>
        /// Logs the label and the URL as two separate VERBOSE entries.
        /// </summary>
        private void DebugUrl(string endpointUrl)
        {
            Logger.Log("AWSAPIHandler (DebugUrl)", "Request: ", Logger.LogLevel.VERBOSE);
            Logger.Log("AWSAPIHandler (DebugUrl)", endpointUrl, Logger.LogLevel.VERBOSE);
        }
    }
}
