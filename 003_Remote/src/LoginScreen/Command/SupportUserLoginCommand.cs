/*
 * Logs a support account in on behalf of a target user, running its own chain instead of
 * BaseLoginCommand's. Themes load first, then environments, and then the support credentials and
 * target username are sent for authentication. The returned player is stored on the
 * LoginScreenModel, a ClassroomManager is created, the classrooms are fetched and the chain
 * resolves with the stored player. With no Catch, a rejection at any step skips the remaining
 * steps and reaches the caller.
 */
using Commands.PromiseCommands.Interfaces;
using Remote;
using Remote.WebServices.Responses.DataModels;
using SceneObjectManagement;
using System.Collections.Generic;
using Users;
using Users.Interfaces;
using Utils;
using RSG;
using WorldObject.Environments;

using Debug = UnityEngine.Debug;

namespace LoginScreen.Command
{
    public class SupportUserLoginCommand : IPromiseCommand<IPlayer>
    {
        private readonly ClassroomManager.Factory classroomManagerFactory;
        private readonly EnvironmentsManager environmentsManager;
        private readonly ILoginManager loginManager;
        private readonly LoginScreenModel loginScreenModel;
        private readonly ThemesManager themesManager;

        public SupportUserLoginCommand(
            ClassroomManager.Factory classroomManagerFactory,
            ThemesManager themesManager,
            ILoginManager loginManager,
            LoginScreenModel loginScreenModel,
            EnvironmentsManager environmentsManager)
        {
            this.classroomManagerFactory = classroomManagerFactory;
            this.themesManager = themesManager;
            this.loginManager = loginManager;
            this.loginScreenModel = loginScreenModel;
            this.environmentsManager = environmentsManager;
        }

        /// <summary>
        /// All three properties are read only when authentication runs, so they must be set before
        /// Execute.
        /// </summary>
        public string SupportUsername { get; set; }
        public string TargetUsername { get; set; }
        public string SupportPassword { get; set; }

        public IPromise<IPlayer> Execute()
        {
            return themesManager.GetEntity()
                .Then((themes) => { return environmentsManager.GetEntity(); })
                .Then((List<EnvironmentEntity> environments) =>
                {
                    return loginManager.AuthenticateSupportUser(SupportUsername, SupportPassword, TargetUsername);
                }).Then((newUser) =>
                {
                    loginScreenModel.LoggedInUser = newUser;
                    // Replaces any ClassroomManager already on the model.
                    loginScreenModel.ClassroomManager = classroomManagerFactory.Create();
                    return loginScreenModel.ClassroomManager.GetMyClassrooms(true);
                })
                .Then((classrooms) => { return PromiseUtil.Resolve(loginScreenModel.LoggedInUser); });
        }
    }
}
