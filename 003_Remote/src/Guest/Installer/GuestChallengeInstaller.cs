/*
 * Binds IChallengeManager to one shared GuestChallengeManager, and binds the guest challenges
 * operation as transient unless another binding for it already exists.
 */
using Guest.Service;
using Remote.WebServices.Operations;
using Zenject;

namespace Guest.Installer
{
    public class GuestChallengeInstaller : Zenject.Installer<GuestChallengeInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Database.Rules.IChallengeManager>().To<GuestChallengeManager>().AsSingle();
            Container.Bind<IGuestGetChallengesOperation>().To<GuestGetChallengesOperation>().AsTransient().IfNotBound();
        }
    }
}
