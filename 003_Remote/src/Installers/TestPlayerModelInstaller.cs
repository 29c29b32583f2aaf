/*
 * Registers the minimum that a test scene needs: a UI manager, the iso world, and a single
 * WEStateModel.
 */
using Installers;
using UI;
using WorldEditing.Models;
using Zenject;

namespace Installers
{
	public class TestPlayerModelInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
                
			Container.Bind<IUIManager>().To<UIManager>().AsSingle();
            
			IsoWorldInstaller.Install( Container );

			Container.Bind<WEStateModel>().AsSingle();
		}
	}
}
