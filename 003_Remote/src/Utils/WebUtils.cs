/*
 * Builds the exceptions for failed OAuth and web-service operations from the operation's fault or
 * error and the HTTP response.
 */
using hg.ApiWebKit;
using Events;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.OAuthInterceptor.models;
using Remote.WAKExtensions.OAuth2.Operations;
using Remote.WebServices.Operations.Base;

namespace Utils
{
    public static class WebUtils
    {
        /// <summary>
        /// A missing fault becomes an empty OAuthFault.
        /// </summary>
        public static OAuthException GetOAuthException(IOAuthFaultOperation operation, HttpStatusCode statusCode) =>
            new OAuthException(operation.Fault ?? new OAuthFault(), statusCode, operation.GrantType);

        /// <summary>
        /// A null response gives null text and the default status code.
        /// </summary>
        public static WebRequestException GetWebRequestException<T>(ErrorTypedOperation<T> operation, HttpResponse response)
            where T : class =>
            new WebRequestException(response?.Text, response?.StatusCode ?? default(HttpStatusCode), operation.Error);
    }
}
