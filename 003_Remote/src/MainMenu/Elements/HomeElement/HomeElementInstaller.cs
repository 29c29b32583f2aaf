/*
 * Binds the home controller as one instance through its interfaces, created eagerly at startup
 * (NonLazy), and its view factory, which instantiates the main menu prefab from settings.
 */
using MainMenu.Commands;
using MainMenu.Elements.HomeElement;
using Zenject;

namespace MainMenu.Elements.HomeElement
{
	public class HomeElementInstaller : Installer < HomeElementInstaller >
	{
		[Inject] private readonly Installers.MainMenuInstaller.Settings settings;

		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo < HomeElementController >().AsSingle().NonLazy();

			Container.BindFactory<HomeElementView, HomeElementView.Factory>()
				.FromComponentInNewPrefab(settings.MainMenuPrefab);
		}
	}
}
