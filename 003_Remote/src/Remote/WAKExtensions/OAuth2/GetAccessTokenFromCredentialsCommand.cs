/*
 * Logs in with a username and password by sending a login request to the token endpoint together
 * with the client credentials. Factory and ConcreteFactory create the command from the two
 * strings, and the container injects the interceptor and initializer. Execute can run only once
 * per instance. A successful response is saved into the interceptor's token state before the
 * promise resolves, and a failure rejects it with an OAuth exception.
 */
using System;
using hg.ApiWebKit;
using hg.ApiWebKit.core.http;
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WAKExtensions.OAuth2.Operations;
using Remote.WebServices;
using RSG;
using Zenject;

namespace Remote.WAKExtensions.OAuth2
{
    public class GetAccessTokenFromCredentialsCommand : BaseGetAccessTokenCommand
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
            
            public IGetAccessTokenCommand Create(string param1, string param2)
            {
                // param1 and param2 are passed as extra string arguments, and the container
                // resolves the remaining constructor parameters.
                return container.Instantiate<GetAccessTokenFromCredentialsCommand>(new string[] { param1, param2 });
            }
        }
        
        private readonly string password;
        private readonly string username;

        public GetAccessTokenFromCredentialsCommand(string username, string password,
            AccessTokenInterceptor accessTokenInterceptor, WebServiceInitializer webServiceInitializer) :
            base(accessTokenInterceptor, webServiceInitializer)
        {
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Try to login to your account with the given credentials
        /// </summary>
        /// <returns></returns>
        public override IPromise<OAuthAccessToken> Execute()
        {
            // Reusing a command gives an already rejected promise, so credentials are never sent
            // twice from one instance.
            if (PendingPromise != null)
                return Utils.PromiseUtil.Reject<OAuthAccessToken>(
                    new Exception("You can't call this command twice, create another command and call that."));

            PendingPromise = new Promise<OAuthAccessToken>();

            Utilities.Send(new LoginOperation
                {
                    ClientID = WebServiceInitializer.OAuthClientConfig.ClientID,
                    ClientSecret = WebServiceInitializer.OAuthClientConfig.ClientSecret,
                    Username = username,
                    Password = password
                },
                (operation, response) => { SaveResults(operation.Token); },
                (operation, response) =>
                {
                    // The status code goes into the OAuth exception, so callers can tell failures
                    // apart without reading the response.
                    PendingPromise.Reject(Utils.WebUtils.GetOAuthException(operation, response.StatusCode));
                },
                null,
                TokenURI);

            // The promise is still pending when this returns, and it settles when the login
            // request completes.
            return PendingPromise;
        }
    }
}
