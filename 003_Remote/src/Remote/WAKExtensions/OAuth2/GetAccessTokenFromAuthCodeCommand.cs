/*
 * Exchanges an OAuth authorization code and its redirect URI for tokens, then stores them through
 * the base class. The factories let callers create a command from two strings, with the container
 * supplying the interceptor and initializer. Execute sends one request to the token endpoint and
 * returns PendingPromise. The promise resolves with the token after it is saved, or rejects with
 * an OAuth exception built from the failed response.
 */
using System;
using hg.ApiWebKit;
using hg.ApiWebKit.core.http;
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WAKExtensions.OAuth2.Operations;
using Remote.WebServices;
using RSG;
using Utils;
using Zenject;

namespace Remote.WAKExtensions.OAuth2
{
    public class GetAccessTokenFromAuthCodeCommand : BaseGetAccessTokenCommand
    {
        public class Factory : PlaceholderFactory<string,string, IGetAccessTokenCommand>
        {
        }

        public class ConcreteFactory : IFactory<string,string, IGetAccessTokenCommand>
        {
            private readonly DiContainer container;

            public ConcreteFactory(DiContainer container)
            {
                this.container = container;
            }
            
            public IGetAccessTokenCommand Create(string token, string redirectURI)
            {
                // The two strings are passed as extra arguments, and the remaining constructor
                // parameters come from the container.
                return container.Instantiate<GetAccessTokenFromAuthCodeCommand>(new string[] { token, redirectURI });
            }
        }
        
        private readonly string authCode;
        private readonly string redirectURI;

        public GetAccessTokenFromAuthCodeCommand(string authCode, string redirectURI,
            AccessTokenInterceptor accessTokenInterceptor, WebServiceInitializer webServiceInitializer) :
            base(accessTokenInterceptor, webServiceInitializer)
        {
            this.authCode = authCode;
            this.redirectURI = redirectURI;
        }

        /// <summary>
        /// Try to login to your account with the given authorization code
        /// </summary>
        /// <returns></returns>
        public override IPromise<OAuthAccessToken> Execute()
        {
            // Each command instance sends at most one request; later calls get a rejected promise
            // instead.
            if (PendingPromise != null)
                return PromiseUtil.Reject<OAuthAccessToken>(
                    new Exception("You can't call this command twice, create another command and call that."));

            PendingPromise = new Promise<OAuthAccessToken>();

            // The client ID and secret from the initializer go with the code and redirect URI.
            Utilities.Send(new AuthorizationCodeOperation
                {
                    ClientID = WebServiceInitializer.OAuthClientConfig.ClientID,
                    ClientSecret = WebServiceInitializer.OAuthClientConfig.ClientSecret,
                    Code = authCode,
                    RedirectURI = redirectURI
                },
                (operation, response) => { SaveResults(operation.Token); },
                (operation, response) =>
                {
                    // A failure leaves TokenInformation unchanged and only rejects the pending
                    // promise.
                    PendingPromise.Reject(
                        WebUtils.GetOAuthException(operation, response.StatusCode));
                },
                null,
                TokenURI);

            // This returns before the request finishes, and the promise settles later in one of
            // the callbacks.
            return PendingPromise;
        }
    }
}
