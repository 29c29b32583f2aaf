/*
 * Binds IsoWorldManager to run ahead of default-order callbacks, creates an IsoWorld from its
 * prefab, and adds a factory for character animation commands.
 */
using Commands.PromiseCommands;
using Isometric;
using IsoTools;
using UnityEngine;
using Zenject;

namespace Installers
{
	public class IsoWorldInstaller : Installer<IsoWorldInstaller>
	{
		[System.Serializable]
		public class Settings
		{
			public GameObject IsoWorldPrefab;
		}


		[Inject] Settings settings;

		/// <summary>
		/// Order -10 runs before the default 0 for Zenject-managed callbacks such as initialize and
		/// tick.
		/// </summary>
		private void InitExecutionOrder()
		{
			Container.BindExecutionOrder<IsoWorldManager>(-10);
		}

		public override void InstallBindings()
		{
			InitExecutionOrder();

			Container.BindInterfacesAndSelfTo<IsoWorldManager>().AsSingle();
			// Transient, so every injection instantiates a new prefab copy.
			Container.Bind<IsoWorld>().FromComponentInNewPrefab(settings.IsoWorldPrefab).AsTransient();

			Container
				.BindFactory<string, Animator, CharacterAnimationChainablePromiseCommand,
					CharacterAnimationChainablePromiseCommand.Factory>();
		}
	}
}
