/*
 * Binds the worlds section: the controller as one instance through its interfaces, including
 * IDisposable, and a factory that builds the view prefab with an IManager argument. A second
 * factory builds each world block from a WorldEntity inside its own sub-container. The worlds
 * fetch operation is chosen by the injected player's type, using the guest operation for guests.
 */
using Guest.Service;
using MainMenu.Elements.ManagerWorlds;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using UI.UIElements.ManagerWorldBlock;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.ManagerWorlds
{
	public class ManagerWorldsInstaller : Installer < ManagerWorldsInstaller >
	{
		[Inject] private readonly IPlayer player;
		[Inject] private readonly Installers.MainMenuInstaller.Settings settings;

		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo < ManagerWorldsController >().AsSingle();

			Container.BindFactory<IManager, ManagerWorldsView, ManagerWorldsView.Factory>()
				.FromComponentInNewPrefab(settings.ManagerWorldsPrefab);

			Container.BindFactory < WorldEntity, ManagerWorldBlockController, ManagerWorldBlockController.Factory >()
				.FromSubContainerResolve().ByNewContextPrefab < ManagerWorldBlockInstaller >(
					settings.ManagerWorldBlockPrefab);

			if (player is GuestUser)
			{
				Container.Bind<IGetWorldsOperation>().To<GuestGetWorldsOperation>().AsSingle();
			}
			else
			{
				Container.Bind<IGetWorldsOperation>().To<GetWorldsOperation>().AsSingle();
			}
		}
	}
}
