/*
 * Declarative HTTP operation for the refresh_with_password grant, posted to the access.token path.
 * It sends client credentials, the refresh token, grant_type and an optional password as form
 * fields. The JSON response fills OAuthFault and Token. It faults on non-2xx status codes and when
 * OAuthFault.error does not match null.
 */
using System;
using hg.ApiWebKit;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.faulters;
using hg.ApiWebKit.mappers;
using hg.ApiWebKit.OAuthInterceptor;
using hg.ApiWebKit.OAuthInterceptor.models;
using JetBrains.Annotations;
using Remote.WAKExtensions.Converters;
using Remote.WAKExtensions.OAuth2.Models;
using UnityEngine.Networking;

namespace Remote.WAKExtensions.OAuth2.Operations
{
    [HttpPath(uri : "oauth://access.token")]
    [HttpPOST]
    [HttpFaultNon2XX]
    [HttpContentType("application/x-www-form-urlencoded")]
    [HttpAccept("*/*")]
    [HttpFaultWhen("OAuthFault.error", HttpFaultWhenCondition.IsNotMatch, null)]
    public class RefreshWithPasswordOperation : HttpOperation, IOAuthFaultOperation
    {
        [HttpFormField("client_id")]
        public string ClientID;

        [HttpFormField("client_secret")]
        public string ClientSecret;

        [HttpResponseJsonBody(false)]
        public OAuthFault OAuthFault;

        /// <summary>
        /// IfNotNullConverter marks a null or empty password as not converted, and the field passes
        /// through unchanged otherwise.
        /// </summary>
        [HttpFormField("password", Converter = typeof(IfNotNullConverter))]
        public string Password;

        [HttpFormField("refresh_token")]
        public string RefreshToken;

        /// <summary>
        /// The grant type is fixed by the initializer and read-only, so every request from this
        /// operation carries refresh_with_password.
        /// </summary>
        [HttpFormField("grant_type")] private readonly string grantType = "refresh_with_password";

        [UsedImplicitlyAttribute]
        [field: HttpResponseJsonBody(false, Converter = typeof(DeserializeJsonNet))]
        public OAuthAccessToken Token { get; protected set; }

        public OAuthFault Fault => OAuthFault;

        public string GrantType => grantType;

        /// <summary>
        /// parameters[0] becomes the URI and its escaped form, so callers must supply the endpoint;
        /// an empty parameter list makes the index access throw.
        /// </summary>
        protected override HttpRequest ToRequest(params string[] parameters)
        {
            var request = base.ToRequest(parameters);
            request.RequestModelResult.Uri = parameters[0];
            request.RequestModelResult.EscapedUri = UnityWebRequest.EscapeURL(parameters[0]);
            return request;
        }
    }
}
