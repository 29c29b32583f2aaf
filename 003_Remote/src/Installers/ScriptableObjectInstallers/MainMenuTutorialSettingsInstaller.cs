/*
 * Puts the main menu tutorial settings, edited on a Unity asset made from the Installers menu,
 * into the Zenject container so any class can inject that one object.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjectInstallers
{
  [UsedImplicitly]
  [CreateAssetMenu(fileName = "MainMenuTutorialSettingsInstaller", menuName = "Installers/MainMenuTutorialSettingsInstaller")]
  public class MainMenuTutorialSettingsInstaller : ScriptableObjectInstaller<MainMenuTutorialSettingsInstaller>
  {
    public TutorialInstaller.MainMenuSettings TutorialSettings;
    public override void InstallBindings() => Container.BindInstance(TutorialSettings);
  }
}
