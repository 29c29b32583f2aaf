/*
 * Manages family accounts kept on the device. The model loads in the constructor and is saved
 * after each change. AddUser and RemoveUser sign in with the given credentials through the token
 * command, read what they need from the shared access-token interceptor, and then empty and
 * re-save its token information. FamilyUserLogin subscribes to refresh-token and logout events so
 * the selected stub's refresh token stays current until logout unsubscribes them.
 */
using System;
using System.Linq;
using Events;
using hg.ApiWebKit;
using Remote.WAKExtensions.OAuth2;
using Remote.WebServices;
using Remote.WebServices.Operations;
using RSG;
using Utils;
using static Utils.PromiseUtil;
using Zenject;

namespace Remote.Family
{
    public class FamilyModeController
    {
        private readonly AccessTokenInterceptor accessTokenInterceptor;
        private readonly GetAccessTokenFromCredentialsCommand.Factory getAccessTokenCommandFactory;
        private readonly IGetMyUserOperation getMyUserOperation;
        private readonly ILoginManager loginManager;
        private readonly FamilyModeModel model;

        public FamilyModeController(
            FamilyModeModel model,
            AccessTokenInterceptor accessTokenInterceptor,
            GetAccessTokenFromCredentialsCommand.Factory getAccessTokenCommandFactory,
            IGetMyUserOperation getMyUserOperation,
            ILoginManager loginManager)
        {
            this.model = model;
            this.accessTokenInterceptor = accessTokenInterceptor;
            this.getMyUserOperation = getMyUserOperation;
            this.loginManager = loginManager;
            this.getAccessTokenCommandFactory = getAccessTokenCommandFactory;
            this.model.Load();
        }

        /// <summary>
        /// Enables the mode and saves it before the request, then stores the current user as a stub
        /// with the interceptor's refresh token. If the fetch fails, the mode stays enabled and no
        /// stub is added.
        /// </summary>
        public IPromise EnableFamilyMode()
        {
            model.Enabled = true;
            model.Save();
            return getMyUserOperation.Send().Then(
                parent =>
                {
                    var stub = new FamilyUserStub(parent, accessTokenInterceptor.TokenInformation.RefreshToken);
                    model.FamilyUsers.Add(stub);
                    model.Save();
                });
        }

        /// <summary>
        /// If the mode was enabled, the Enabled setter deletes the stored JSON and clears
        /// FamilyUsers, so this Save writes an empty list back.
        /// </summary>
        public void DisableFamilyMode()
        {
            model.Enabled = false;
            model.Save();
        }

        public IPromise AddUser(string username, string password)
        {
            // Check for duplicates
            if(model.FamilyUsers.Any(x => string.Equals(x.Username, username, StringComparison.CurrentCultureIgnoreCase)))
            {
                // The duplicate check ignores case under the current culture, so adding kid1 when
                // Kid1 already exists is rejected before any request is made.
                return Reject(new DuplicateUserException());
            }

            // Gets a token for the new credentials, fetches that user's profile, and then stores a
            // stub with the refresh token now held on the interceptor.
            return getAccessTokenCommandFactory.Create(username, password).Execute().Then(
                    (_) =>
                    {
                        return getMyUserOperation.Send();
                    })
                .Then(
                    userEntity =>
                    {
                        var stub = new FamilyUserStub(userEntity, accessTokenInterceptor.TokenInformation.RefreshToken);
                        model.FamilyUsers.Add(stub);
                        model.Save();
                    })
                .Finally(
                    () =>
                    {
                        // Runs whether the chain resolves or rejects, emptying and saving the
                        // token information left by the temporary sign-in.
                        accessTokenInterceptor.TokenInformation.Empty();
                        accessTokenInterceptor.TokenInformation.Save(accessTokenInterceptor);
                    });
        }

        public IPromise RemoveUser(string username, string password)
        {
            if(!model.RequirePassword)
            {
                // This is an exact, case-sensitive match, unlike AddUser's duplicate check. A name
                // that matches nothing still resolves.
                model.FamilyUsers.RemoveAll((x) => x.Username == username);
                model.Save();
                return Resolve();
            }

            // When RequirePassword is set, a null or empty password rejects with a 401
            // WebRequestException before any request is made.
            if(string.IsNullOrEmpty(password))
            {
                return Reject(
                    new WebRequestException(
                        "You must provide a password to remove a user when RequirePassword is set to true",
                        HttpStatusCode.Unauthorized
                        , "UNAUTHORIZED"));
            }

            // The password is checked by requesting a token, and the user is removed only if that
            // succeeds.
            return getAccessTokenCommandFactory.Create(username, password).Execute().Then(
                token =>
                {
                    model.FamilyUsers.RemoveAll((x) => x.Username == username);
                    model.Save();
                })
                .Finally(
                    () =>
                    {
                        accessTokenInterceptor.TokenInformation.Empty();
                        accessTokenInterceptor.TokenInformation.Save(accessTokenInterceptor);
                    });
        }

        public void FamilyUserLogin(FamilyUserStub user)
        {
            accessTokenInterceptor.RefreshTokenRetrieved += OnRefreshTokenRetrieved;
            loginManager.OnLogout += OnLogout;
            // LoggedInStub becomes the stored instance with the same ID, or null if no stub
            // matches.
            model.LoggedInStub = model.FamilyUsers.Find(x => x.ID == user.ID);
        }

        private void OnRefreshTokenRetrieved(object sender, string newRefreshToken)
        {
            // Keeps the saved stub's refresh token in step with each new token the interceptor
            // retrieves.
            model.LoggedInStub.RefreshToken = newRefreshToken;
            model.Save();
        }

        private void OnLogout(object sender, EventArgs e)
        {
            accessTokenInterceptor.RefreshTokenRetrieved -= OnRefreshTokenRetrieved;
            loginManager.OnLogout -= OnLogout;
            model.LoggedInStub = null;
        }
    }
}
