/*
 * Logs in with an authorization code and redirect URI, plugging that exchange into the shared
 * sequence of BaseLoginCommand.
 */
using Remote;
using SceneObjectManagement;
using Users;
using Users.Interfaces;
using RSG;
using WorldObject.Environments;

namespace LoginScreen.Command
{
    public class DeeplinkLoginCommand : BaseLoginCommand
    {
        private readonly ILoginManager loginManager;

        public DeeplinkLoginCommand(
            ClassroomManager.Factory classroomManagerFactory,
            ThemesManager themesManager,
            ILoginManager loginManager,
            LoginScreenModel loginScreenModel,
            EnvironmentsManager environmentsManager) : base(classroomManagerFactory, themesManager, loginScreenModel,
            environmentsManager)
        {
            this.loginManager = loginManager;
        }

        /// <summary>
        /// Both properties are read when Authenticate runs inside Execute, after environments load,
        /// so they must be set before Execute.
        /// </summary>
        public string AuthCode { get; set; }
        public string RedirectURI { get; set; }

        protected override IPromise<IPlayer> Authenticate()
        {
            return loginManager.AuthenticateUserWithAuthCode(AuthCode, RedirectURI);
        }
    }
}
