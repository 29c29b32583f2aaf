/*
 * Binds every interface of GuestClassroomManager to one shared instance, and binds the guest
 * classroom operation as transient unless some other binding already exists.
 */
using Guest.Service;
using Remote.WebServices.Operations;
using Zenject;

namespace Guest.Installer
{
    public class GuestMainInstaller : Zenject.Installer<GuestMainInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<GuestClassroomManager>().AsSingle();

            Container.Bind<IGuestGetClassroomOperation>().To<GuestGetClassroomOperation>().AsTransient().IfNotBound();
        }
    }
}
