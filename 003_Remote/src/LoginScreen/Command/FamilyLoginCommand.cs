/*
 * Logs a family user in within the BaseLoginCommand sequence. The first attempt uses the family
 * path, or the username-and-password path when the user has no refresh token and a password was
 * given. If that attempt fails and a password is present, it retries with username and password.
 * When either succeeds, FamilyModeController is told which family user logged in, and the player
 * continues down the base chain.
 */
using Debug = UnityEngine.Debug;
using Remote;
using SceneObjectManagement;
using Users;
using Users.Interfaces;
using Utils;
using RSG;
using Remote.Family;
using WorldObject.Environments;

namespace LoginScreen.Command
{
    public class FamilyLoginCommand : BaseLoginCommand
    {
        private readonly ClassroomManager.Factory classroomManagerFactory;
        private readonly FamilyModeController familyModeController;
        private readonly ILoginManager loginManager;

        public FamilyLoginCommand(
            ClassroomManager.Factory classroomManagerFactory,
            ThemesManager themesManager,
            ILoginManager loginManager,
            LoginScreenModel loginScreenModel,
            EnvironmentsManager environmentsManager,
            FamilyModeController familyModeController
        ) : base(classroomManagerFactory, themesManager, loginScreenModel, environmentsManager)
        {
            this.loginManager = loginManager;
            this.familyModeController = familyModeController;

        }

        public FamilyUserStub User { get; set; }

        public string Password { get; set; }

        protected override IPromise<IPlayer> Authenticate()
        {
            return AuthenticateFamilyUser().Catch((ex) =>
            {
                // Without a password there is no fallback, so the original error rejects the
                // chain.
                if (string.IsNullOrEmpty(Password))
                {
                    throw (ex);
                }
                // If the first attempt was already this username-and-password call, the same call
                // is made a second time.
                return loginManager.AuthenticateUser(User.Username, Password); // Fallback used until the login has moved away from using username
            }).Then((newUser) =>
            {
                // Runs only after a successful login by either path.
                familyModeController.FamilyUserLogin(User);
                return newUser;
            });
        }

        private IPromise<IPlayer> AuthenticateFamilyUser()
        {
            // A null refresh token with a non-empty password goes straight to username and
            // password; every other case, including an empty password, uses the family call.
            if (User.RefreshToken == null && !string.IsNullOrEmpty(Password))
            {
                return loginManager.AuthenticateUser(User.Username, Password); // Fallback used until the login has moved away from using username
            }
            else
            {
                return loginManager.AuthenticateFamilyUser(User, Password);
            }
        }
    }
}
