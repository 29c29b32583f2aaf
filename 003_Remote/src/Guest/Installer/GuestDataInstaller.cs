/*
 * Binds one lazily created GuestUserEntity and a factory that builds a GuestUser from a classroom
 * code and a classroom ID.
 */
using Guest.Data;
using Guest.Service;
using Zenject;

namespace Guest.Installer
{
    public class GuestDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<GuestUserEntity>().AsSingle().Lazy();

            Container.BindFactory<string, int, GuestUser, GuestUser.Factory>();
        }
    }
}
