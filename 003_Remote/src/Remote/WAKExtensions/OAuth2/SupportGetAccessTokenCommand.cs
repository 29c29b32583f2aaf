/*
 * Access-token command variant that holds support credentials and a target username on top of the
 * base command's interceptor and initializer. The nested Factory lets Zenject supply those three
 * strings when it creates an instance. Execute never sends a request: it returns a promise already
 * rejected with a message saying support login works only in the editor.
 */
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WebServices;
using RSG;
using Utils;
using Zenject;

namespace Remote.WAKExtensions.OAuth2
{
    public class SupportGetAccessTokenCommand : BaseGetAccessTokenCommand
    {
        private readonly string supportPassword;
        private readonly string supportUsername;
        private readonly string targetUsername;

        public SupportGetAccessTokenCommand(
            string supportUsername,
            string supportPassword,
            string targetUsername,
            AccessTokenInterceptor accessTokenInterceptor,
            WebServiceInitializer webServiceInitializer)
            : base(accessTokenInterceptor, webServiceInitializer)
        {
            this.supportUsername = supportUsername;
            this.supportPassword = supportPassword;
            this.targetUsername = targetUsername;
        }

        /// <summary>
        /// The rejection is immediate, so any Then handlers a caller chains onto this promise are
        /// skipped and only rejection handlers run.
        /// </summary>
        public override IPromise<OAuthAccessToken> Execute() =>
            PromiseUtil.Reject<OAuthAccessToken>(new System.Exception(
                "You cannot use SupportUserLogin except in the editor"));

        public class Factory : PlaceholderFactory<string, string, string, SupportGetAccessTokenCommand>
        {
        }
    }
}
