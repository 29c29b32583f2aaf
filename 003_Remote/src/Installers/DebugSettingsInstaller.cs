/*
 * ScriptableObject asset, created from the Installers menu, holding a DebugSettings instance; its
 * own InstallBindings registers nothing.
 */
using UnityEngine;
using Zenject;

namespace Installers
{
	[CreateAssetMenu(fileName = "DebugSettingsInstaller", menuName = "Installers/DebugSettingsInstaller")]
	public class DebugSettingsInstaller : ScriptableObjectInstaller<DebugSettingsInstaller>
	{
		public DebugSettings DebugSettingsInstance;

		public override void InstallBindings()
		{
		}
	}
}
