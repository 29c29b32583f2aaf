/*
 * Runs the shared login sequence as one promise chain. It loads environments, authenticates
 * through the subclass's Authenticate and stores the user on the LoginScreenModel. It then creates
 * a ClassroomManager, fetches the user's classrooms, loads themes and resolves with the logged-in
 * user. Each step starts only after the previous one resolves, and there is no Catch, so a
 * rejection at any step skips the rest and reaches the caller.
 */
using System.Collections.Generic;
using Commands.PromiseCommands.Interfaces;
using Remote.WebServices.Responses.DataModels;
using SceneObjectManagement;
using Users;
using Users.Interfaces;
using Utils;
using RSG;
using WorldObject.Environments;

namespace LoginScreen.Command
{
    public abstract class BaseLoginCommand : IPromiseCommand<IPlayer>
    {
        private readonly ClassroomManager.Factory classroomManagerFactory;
        private readonly EnvironmentsManager environmentsManager;
        private readonly LoginScreenModel loginScreenModel;
        private readonly ThemesManager themesManager;

        protected BaseLoginCommand(ClassroomManager.Factory classroomManagerFactory, ThemesManager themesManager,
            LoginScreenModel loginScreenModel, EnvironmentsManager environmentsManager)
        {
            this.classroomManagerFactory = classroomManagerFactory;
            this.themesManager = themesManager;
            this.loginScreenModel = loginScreenModel;
            this.environmentsManager = environmentsManager;
        }

        public IPromise<IPlayer> Execute()
        {
            return environmentsManager.GetEntity()
                .Then((List<EnvironmentEntity> environments) =>
                {
                    // The environment list is not used; this step only makes loading finish before
                    // authentication.
                    return Authenticate();
                })
                .Then((newUser) =>
                {
                    // Stored on the shared model; NoClassroomCodeController later reads
                    // ClassroomManager from it.
                    loginScreenModel.LoggedInUser = newUser;
                    loginScreenModel.ClassroomManager = classroomManagerFactory.Create();
                    return loginScreenModel.ClassroomManager.GetMyClassrooms(true);
                })
                .Then((classrooms) => { return themesManager.GetEntity(); })
                .Then((themes) =>
                {
                    // Resolves with the user stored above rather than with the themes result.
                    return PromiseUtil.Resolve(loginScreenModel.LoggedInUser);
                });
        }

        /// <summary>
        /// Supplies the player for the chain; subclasses read their credentials from properties,
        /// which must be set before Execute.
        /// </summary>
        protected abstract IPromise<IPlayer> Authenticate();
    }
}
