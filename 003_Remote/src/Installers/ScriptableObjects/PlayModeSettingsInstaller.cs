/*
 * Binds the play mode and teacher correction settings, both edited on one Unity asset, as
 * instances in the Zenject container so classes can inject either object.
 */
using Installers.ScriptableObjectInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
	[UsedImplicitly]
	[CreateAssetMenu(fileName = "PlayModeSettingsInstaller", menuName = "Installers/PlayModeSettingsInstaller")]
	public class PlayModeSettingsInstaller : ScriptableObjectInstaller<PlayModeSettingsInstaller>
	{
		public PlayModeInstaller.Settings PlayModeSettings;
		public TeacherCorrectionInstaller.Settings TeacherCorrectionSettings;
		public override void InstallBindings()
		{
			Container.BindInstance(PlayModeSettings);
			Container.BindInstance(TeacherCorrectionSettings);
		}
	}
}
