/*
 * Support-login grant operation: a form-encoded POST to the access.token path that sends only
 * grant_type support_login, with the same non-2xx and OAuthFault.error fault rules as the other
 * OAuth operations. Unlike them, it declares no Token field and no ToRequest override.
 */
using hg.ApiWebKit;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.faulters;
using hg.ApiWebKit.mappers;
using hg.ApiWebKit.OAuthInterceptor.models;

namespace Remote.WAKExtensions.OAuth2.Operations
{
    [HttpPath(uri : "oauth://access.token")]
    [HttpPOST]
    [HttpFaultNon2XX]
    [HttpContentType("application/x-www-form-urlencoded")]
    [HttpAccept("*/*")]
    [HttpFaultWhen("OAuthFault.error", HttpFaultWhenCondition.IsNotMatch, null)]
    public class SupportUserLoginOperation : HttpOperation, IOAuthFaultOperation
    {
        [HttpResponseJsonBody(false)]
        public OAuthFault OAuthFault;

        [HttpFormField("grant_type")] private readonly string grantType = "support_login";

        public OAuthFault Fault => OAuthFault;

        public string GrantType => grantType;
    }
}
