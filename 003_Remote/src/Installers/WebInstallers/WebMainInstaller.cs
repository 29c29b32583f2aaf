/*
 * Registers the web operations for the main part of the app: challenges and user challenges,
 * classrooms, licence checks, portfolio, user lookup and connection tokens. Each is transient and
 * skipped when its interface is already bound. It also makes one AccessTokenRevokedHandler that is
 * created eagerly, and binds the command that opens the teacher platform.
 */
using JetBrains.Annotations;
using Remote.Commands;
using Remote.WAKExtensions.OAuth2;
using Remote.WebServices.Operations;
using RSG;
using Zenject;

namespace Installers.WebInstallers
{
    [UsedImplicitly]
    public class WebMainInstaller : Installer<WebMainInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IGetAllUserChallengesOperation>().To<GetAllUserChallengesOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetChallengesOperation>().To<GetChallengesOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetUserChallengeOperation>().To<GetUserChallengeOperation>().AsTransient().IfNotBound();
            Container.Bind<IUpdateUserChallengeOperation>().To<UpdateUserChallengeOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetChallengeOperation>().To<GetChallengeOperation>().AsTransient().IfNotBound();
            // WebProjectInstaller binds this same interface to the same class; with IfNotBound,
            // whichever runs first in a container wins and the other line does nothing.
            Container.Bind<IGetMyClassroomsOperation>().To<GetMyClassroomsOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetClassroomOperation>().To<GetClassroomOperation>().AsTransient().IfNotBound();
            Container.Bind<IValidLicenceOperation>().To<ValidLicenceOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetPortfolioOperation>().To<GetPortfolioOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetUserOperation>().To<GetUserOperation>().AsTransient().IfNotBound();
            Container.Bind<IRemoveFromPortfolioOperation>().To<RemoveFromPortfolioOperation>().AsTransient().IfNotBound();
            // Connection tokens come through the generic IGetEntityPromiseOperation closed over
            // ConnectionTokenEntity, so consumers must request that exact generic type.
            Container.Bind<IGetEntityPromiseOperation<Remote.WebServices.Responses.DataModels.ConnectionTokenEntity>>().To<GetConnectionTokenOperation>().AsTransient().IfNotBound();


            // AsSingle keeps one handler per container, and NonLazy has Zenject build it at
            // startup, so it is created even if no class injects it.
            Container.Bind<AccessTokenRevokedHandler>().AsSingle().NonLazy();
            // Concrete-class binding, transient, so each resolve returns a new command.
            Container.Bind<OpenTeacherPlatformCommand>().AsTransient();
        }
    }
}
