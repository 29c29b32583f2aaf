/*
 * Shared base for commands that fetch an OAuth access token and store it in the interceptor's
 * token state. A subclass creates PendingPromise in Execute, sends a request to TokenURI, and on
 * success calls SaveResults. SaveResults copies the four token fields into TokenInformation,
 * persists them, and then resolves the promise.
 */
using Commands.PromiseCommands.Interfaces;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.OAuthInterceptor;
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WebServices;
using RSG;
using UnityEngine;

namespace Remote.WAKExtensions.OAuth2
{
    public abstract class BaseGetAccessTokenCommand : IGetAccessTokenCommand, IPromiseCommand<OAuthAccessToken>
    {
        private readonly AccessTokenInterceptor accessTokenInterceptor;
        protected readonly WebServiceInitializer WebServiceInitializer;
        /// <summary>
        /// Null until Execute runs; subclasses treat a non-null value as a sign that the command
        /// was already used.
        /// </summary>
        protected Promise<OAuthAccessToken> PendingPromise;

        protected BaseGetAccessTokenCommand(AccessTokenInterceptor accessTokenInterceptor, WebServiceInitializer webServiceInitializer)
        {
            this.accessTokenInterceptor = accessTokenInterceptor;
            WebServiceInitializer = webServiceInitializer;
        }

        protected string TokenURI => WebServiceInitializer.ApiUri + "/token";

        /// <summary>
        /// Try to login to your account with the previously stored credentials
        /// </summary>
        /// <returns></returns>
        public abstract IPromise<OAuthAccessToken> Execute();

        /// <summary>
        /// Persisting before Resolve means continuations on the promise already see the new tokens
        /// in TokenInformation. Execute must have set PendingPromise before this runs.
        /// </summary>
        protected virtual void SaveResults(OAuthAccessToken token)
        {
            accessTokenInterceptor.TokenInformation.AccessToken = token.AccessToken;
            accessTokenInterceptor.TokenInformation.RefreshToken = token.RefreshToken;
            accessTokenInterceptor.TokenInformation.TokenType = token.TokenType;
            accessTokenInterceptor.TokenInformation.ExpiresIn = token.ExpiresIn;
            accessTokenInterceptor.TokenInformation.Save(accessTokenInterceptor);
            PendingPromise.Resolve(token);
        }
    }
}
