/*
 * Logs in with a username and password, supplying that check as the Authenticate step of the
 * BaseLoginCommand sequence.
 */
using Remote;
using SceneObjectManagement;
using Users;
using Users.Interfaces;
using RSG;
using WorldObject.Environments;

namespace LoginScreen.Command
{
    public class LoginCommand : BaseLoginCommand
    {
        private readonly ILoginManager loginManager;

        public LoginCommand(
            ClassroomManager.Factory classroomManagerFactory,
            ThemesManager themesManager,
            ILoginManager loginManager,
            LoginScreenModel loginScreenModel,
            EnvironmentsManager environmentsManager
        ) : base(classroomManagerFactory, themesManager, loginScreenModel, environmentsManager)
        {
            this.loginManager = loginManager;
        }

        /// <summary>
        /// UserName and Password are read when Authenticate runs, so both must be set before
        /// Execute.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }

        protected override IPromise<IPlayer> Authenticate()
        {
            return loginManager.AuthenticateUser(UserName, Password);
        }
    }
}
