/*
 * Starts a demo session: it loads themes, authenticates the demo user, stores the user on the
 * LoginScreenModel and moves the login popup to LoginFinished. Unlike the BaseLoginCommand
 * sequence, it loads no environments or classrooms. Any failure in the chain clears the logged-in
 * user and logs the exception here, and the popup state is left unchanged.
 */
using Commands.PromiseCommands.Interfaces;
using Demo.Service;
using Remote;
using SceneObjectManagement;
using UnityEngine;
using Utils;
using RSG;

namespace LoginScreen.Command
{
    public class StartDemoCommand : IPromiseCommand
    {
        private readonly ILoginManager loginManager;
        private readonly ThemesManager themesManager;
        private readonly LoginFlow.LoginPopupModel popupModel;
        private readonly LoginScreenModel loginScreenModel;

        public StartDemoCommand(ILoginManager loginManager, ThemesManager themesManager, LoginFlow.LoginPopupModel popupModel, LoginScreenModel loginScreenModel)
        {
            this.loginManager = loginManager;
            this.themesManager = themesManager;
            this.popupModel = popupModel;
            this.loginScreenModel = loginScreenModel;
        }

        public IPromise Execute()
        {
            return themesManager.GetEntity()
                .Then((themes) => { return loginManager.AuthenticateDemo(); })
                .Then((user) =>
                {
                    loginScreenModel.LoggedInUser = user;
                    // Set after the user is stored, so code reacting to the state change can
                    // already read the user.
                    popupModel.CurrentState = LoginFlow.LoginPopupModel.LoginPopupState.LoginFinished;
                }).Catch((ex) =>
                {
                    loginScreenModel.LoggedInUser = null;
                    Debug.LogException(ex);
                });
        }
    }
}
