/*
 * Binds the main menu tutorial demo settings from one Unity asset as an instance in the Zenject
 * container.
 */
using Installers.ScriptableObjectInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
	/// <summary>
	/// The menu entry and default file name read MainMenuTutorialDemoSettings, not the class name,
	/// so look for that entry when creating the asset.
	/// </summary>
	[UsedImplicitly]
	[CreateAssetMenu(fileName = "MainMenuTutorialDemoSettings", menuName = "Installers/MainMenuTutorialDemoSettings")]
	public class MainMenuDemoSettingsInstaller : ScriptableObjectInstaller<MainMenuDemoSettingsInstaller>
	{
		public TutorialInstaller.MainMenuTutorialDemoSettings tutorialTutorialDemoSettings;
		public override void InstallBindings() => Container.BindInstance(tutorialTutorialDemoSettings);
	}
}
