/*
 * Makes the project-wide settings object, edited on a Unity asset, injectable by binding it as an
 * instance in the Zenject container.
 */
using Installers.ScriptableObjectInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
    [UsedImplicitly]
    [CreateAssetMenu(fileName = "ProjectSettingsInstaller", menuName = "Installers/ProjectSettingsInstaller")]
    public class ProjectSettingsInstaller : ScriptableObjectInstaller<ProjectSettingsInstaller>
    {
    	public ProjectInstaller.Settings ProjectSettings;
    	public override void InstallBindings() => Container.BindInstance(ProjectSettings);
    }
}
