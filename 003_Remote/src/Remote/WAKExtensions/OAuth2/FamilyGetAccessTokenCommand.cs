/*
 * Gets tokens for a stored family-mode user, either from that user's refresh token alone or from
 * the refresh token plus a password. Factory is the placeholder keyed by user stub and password.
 * ConcreteFactory builds the command through the DI container, so the interceptor, model and
 * initializer are injected. Execute works once per instance. On success the new refresh token is
 * written back to the matching family user, and then the base class stores the token and resolves
 * the promise.
 */
using System;
using System.Linq;
using hg.ApiWebKit;
using hg.ApiWebKit.core.http;
using Remote.Family;
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WAKExtensions.OAuth2.Operations;
using Remote.WebServices;
using RSG;
using UnityEngine;
using Zenject;

namespace Remote.WAKExtensions.OAuth2
{
    public class FamilyGetAccessTokenCommand : BaseGetAccessTokenCommand
    {
        public class Factory : PlaceholderFactory<FamilyUserStub, string, IGetAccessTokenCommand>
        {
        }

        public class ConcreteFactory : IFactory<FamilyUserStub,string, FamilyGetAccessTokenCommand>
        {
            private readonly DiContainer container;

            public ConcreteFactory(DiContainer container)
            {
                this.container = container;
            }
            
            public FamilyGetAccessTokenCommand Create(FamilyUserStub param1, string param2)
            {
                // The stub and password go in as extra arguments, and the container resolves the
                // other constructor parameters.
                return container.Instantiate<FamilyGetAccessTokenCommand>(new object[] { param1, param2 });
            }
        }
        
        private readonly FamilyModeModel model;
        private readonly string password;

        private readonly FamilyUserStub user;

        public FamilyGetAccessTokenCommand(FamilyUserStub user, string password, AccessTokenInterceptor accessTokenInterceptor,
            FamilyModeModel model, WebServiceInitializer webServiceInitializer) :
            base(accessTokenInterceptor, webServiceInitializer)
        {
            this.user = user;
            this.password = password;
            this.model = model;
        }

        /// <summary>
        /// Try to login to your account with the previously stored credentials
        /// </summary>
        /// <returns></returns>
        public override IPromise<OAuthAccessToken> Execute()
        {
            // A second call returns an already rejected promise and sends nothing; the first
            // promise is unaffected.
            if (PendingPromise != null)
                return Utils.PromiseUtil.Reject<OAuthAccessToken>(new Exception("You can't call this command twice, create another command and call that."));

            PendingPromise = new Promise<OAuthAccessToken>();

            // Null and "" both count as no password, so a stub with an empty password string takes
            // the refresh-token-only path.
            if (string.IsNullOrEmpty(password))
                LoginWithoutPassword();
            else
                LoginWithPassword();

            return PendingPromise;
        }

        private void LoginWithoutPassword()
        {
            Utilities.Send(new RefreshTokenOperation
                {
                    ClientID = WebServiceInitializer.OAuthClientConfig.ClientID,
                    ClientSecret = WebServiceInitializer.OAuthClientConfig.ClientSecret,
                    RefreshToken = user.RefreshToken
                },
                (operation, response) => { SaveResults(operation.Token); },
                (operation, response) =>
                {
                    // On failure the operation and status code become an OAuth exception, and no
                    // token or model data is changed.
                    PendingPromise.Reject(
                        Utils.WebUtils.GetOAuthException(operation, response.StatusCode));
                },
                null,
                TokenURI);
        }

        /// <summary>
        /// Same request as LoginWithoutPassword, with the password added to the user's refresh
        /// token.
        /// </summary>
        private void LoginWithPassword()
        {
            Utilities.Send(new RefreshWithPasswordOperation
                {
                    ClientID = WebServiceInitializer.OAuthClientConfig.ClientID,
                    ClientSecret = WebServiceInitializer.OAuthClientConfig.ClientSecret,
                    RefreshToken = user.RefreshToken,
                    Password = password
                },
                (operation, response) => { SaveResults(operation.Token); },
                (operation, response) =>
                {
                    PendingPromise.Reject(
                        Utils.WebUtils.GetOAuthException(operation, response.StatusCode));
                },
                null,
                TokenURI);
        }

        protected override void SaveResults(OAuthAccessToken token)
        {
            // First throws if no family user has the stub's ID, and in that case nothing is saved.
            // Updating the model before the base call keeps the stored family user in step with
            // the interceptor's refresh token.
            model.FamilyUsers.First(x => x.ID == user.ID).RefreshToken = token.RefreshToken;
            model.Save();
            base.SaveResults(token);
        }
    }
}
