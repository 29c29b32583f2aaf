/*
 * Registers the factories GuestLoginCommand needs: GuestClassroomManager built from a GuestUser,
 * and GuestLoginCommand built from a classroom code. It also binds the guest classroom operation
 * as transient unless that operation is already bound.
 */
using Guest.Command;
using Guest.Service;
using Remote.WebServices.Operations;
using Zenject;

namespace Guest.Installer
{
    public class GuestLoginScreenInstaller : Zenject.Installer<GuestLoginScreenInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<GuestUser, GuestClassroomManager, GuestClassroomManager.Factory>();
            Container.BindFactory<string, GuestLoginCommand, GuestLoginCommand.Factory>();

            Container.Bind<IGuestGetClassroomOperation>().To<GuestGetClassroomOperation>().AsTransient().IfNotBound();
        }
    }
}
