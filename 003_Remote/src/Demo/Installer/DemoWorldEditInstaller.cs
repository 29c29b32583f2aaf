/*
 * Replaces the world-editing services with demo versions. The two bridges are singletons exposed
 * through all their interfaces, and sub-world bridges come from a factory that passes the
 * SubWorldModel in. The two commands are transient, so each resolve gets a new instance.
 */
using Demo.Command;
using Demo.Service;
using TextManagement;
using Worlds.Interfaces;
using Worlds.Models;
using WorldEditing.Commands;
using Zenject;


namespace Demo.Installer
{
	public class DemoWorldEditInstaller : Zenject.Installer
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<DemoWorldRemoteBridge>().AsSingle();
			Container.BindInterfacesAndSelfTo<DemoSubWorldRemoteBridge>().AsSingle();
			Container.BindFactory<SubWorldModel, ISubWorldRemoteBridge, DemoSubWorldRemoteBridge.Factory>().FromFactory<DemoSubWorldRemoteBridge.Factory>();
			Container.Bind<ITextWebManager>().To<DemoTextWebManager>().AsSingle();
			Container.Bind<ISendToTeacherCommand>().To<DemoSendToTeacherCommand>().AsTransient();
			Container.Bind<ISaveWorldCommand>().To<DemoSaveWorldCommand>().AsTransient();
		}
	}
}
