/*
 * Binds the world edit demo tutorial settings from one Unity asset as an instance in the Zenject
 * container.
 */
using Installers.ScriptableObjectInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
	/// <summary>
	/// Asset menu entry and default file name use WorldEditDemoTutorialSettingsInstaller, which
	/// matches neither the class nor its file name.
	/// </summary>
	[UsedImplicitly]
	[CreateAssetMenu(fileName = "WorldEditDemoTutorialSettingsInstaller", menuName = "Installers/WorldEditDemoTutorialSettingsInstaller")]
	public class WEDemoTutorialSettingsInstaller : ScriptableObjectInstaller<WEDemoTutorialSettingsInstaller>
	{
		public TutorialInstaller.WEDemoTutorialSettings DemoTutorialSettings;
		public override void InstallBindings() => Container.BindInstance(DemoTutorialSettings);
	}
}
