/*
 * An installer stored as an asset that binds its serialized WorldEditSettings field as an
 * instance, so the values set on the asset are what gets injected wherever those settings are
 * requested.
 */
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
	[CreateAssetMenu(fileName = "WorldEditTutorialSettingsInstaller", menuName = "Installers/WorldEditTutorialSettingsInstaller")]
	public class WorldEditTutorialSettingsInstaller : ScriptableObjectInstaller<WorldEditTutorialSettingsInstaller>
	{
		public TutorialInstaller.WorldEditSettings TutorialSettings;

		public override void InstallBindings()
		{
			Container.BindInstance(TutorialSettings);
		}
	}
}
