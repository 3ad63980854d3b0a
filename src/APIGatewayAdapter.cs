/*
 * Sends signed requests to an API Gateway base URL. The handler is built once from the config's
 * region and base URL plus the credentials passed in. `call` turns an endpoint's method string
 * into the handler's enum and returns the handler's request enumerator unstarted, so the caller
 * must drive it for anything to be sent.
 */
using System.Collections;
using Amazon.Runtime;
using ZALVOTEC.Amazon;
using Normeno.SDK.Argo.Models;
using ZALVOTEC.Models;
using ZALVOTEC.Utils.Debugging;


public class APIGatewayAdapter {
    private string _region;
    private string _APIUrl;
    /// <summary>
    /// Every call goes through this one handler, so the region, base URL and credentials stay fixed
    /// for the adapter's lifetime.
    /// </summary>
    private AWSAPIHandler _apiHandler;

    public Endpoints endpoints;

    public APIGatewayAdapter(ArgoConfig config, ImmutableCredentials credentials) {
        _region = config.region;
        _APIUrl = config.apiBaseUrl;
        this.endpoints = config.endpoints;

        _apiHandler = new AWSAPIHandler(_APIUrl, _region, credentials);
    }

    public IEnumerator call(string authToken, Endpoint endpoint, string bodyStr = null, System.Action<string> onSuccess = null, System.Action<HTTPResponse> onFailure = null) {
        // A missing method or path is only logged. The request is still built, and a null method
        // falls to getEnumMethod's default branch.
        if (endpoint.method == string.Empty || endpoint.method == null || endpoint.path == string.Empty || endpoint.path == null) {
            Logger.Error("APIGatewayAdapter (call)", "The specified endpoint contain errors, check BootConfig!", Logger.LogLevel.ERRORS);    
        }

        Logger.Log("APIGatewayAdapter (call)", string.Format("Call request to {{ path : '{0}', method : {1}, body : {2} }}", endpoint.path, getEnumMethod(endpoint.method), bodyStr), Logger.LogLevel.VERBOSE);
        // onSuccess and onFailure are passed through to the handler unchanged.
        return _apiHandler.Request(endpoint.path, getEnumMethod(endpoint.method) , authToken ,bodyStr, onSuccess, onFailure);
    }

    /// <summary>
    /// Matching is exact and case-sensitive. For example "post", or an unlisted verb such as
    /// "DELETE", logs an error and yields GET.
    /// </summary>
    AWSAPIHandler.Method getEnumMethod(string method) {
        switch (method) {
            case "GET":
                return AWSAPIHandler.Method.GET;
            case "POST":
                return AWSAPIHandler.Method.POST;
            case "PUT":
                return AWSAPIHandler.Method.PUT;
                default:
                	Logger.Error("AWSAPIHandler (GetRequest)", string.Format("Method '{0}' does not match any http method supported, return default GET", method), Logger.LogLevel.ERRORS);
                return AWSAPIHandler.Method.GET;
        }
    }
}
