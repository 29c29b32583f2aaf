/*
 * Binds three sub-world settings objects for play mode, world editing and the sub-world itself
 * from one Unity asset into the Zenject container.
 */
using JetBrains.Annotations;
using Zenject;
using UnityEngine;
using Installers.ScriptableObjectInstallers;

namespace Installers.ScriptableObjects
{
	[UsedImplicitly]
	[CreateAssetMenu(fileName = "SubWorldAssetInstaller", menuName = "Installers/SubWorldAssetInstaller")]
	public class SubWorldAssetInstaller : ScriptableObjectInstaller<SubWorldAssetInstaller>
	{
		public SubWorldPlayModeInstaller.Settings PlaySettings;
		public SubWorldEditModeInstaller.Settings WorldEditSettings;
		public SubWorldInstaller.Settings SubWorldSettings;
		/// <summary>
		/// Order differs from the field order but does not matter, because each call binds a
		/// distinct settings type.
		/// </summary>
		public override void InstallBindings()
		{
			Container.BindInstance(WorldEditSettings);
			Container.BindInstance(PlaySettings);
			Container.BindInstance(SubWorldSettings);
		}
	}
}
