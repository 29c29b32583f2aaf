/*
 * Makes the login popup settings, edited on a Unity asset created through the Installers menu,
 * injectable by binding that single object in the Zenject container.
 */
using Installers.ScriptableObjectInstallers;
using Installers.WebInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
	[UsedImplicitly]
	[CreateAssetMenu(fileName = "LoginPopupSettingsInstaller", menuName = "Installers/LoginPopupSettingsInstaller")]
	public class LoginPopupSettingsInstaller : ScriptableObjectInstaller<LoginPopupSettingsInstaller>
	{
		public LoginPopupInstaller.Settings loginPopupSettings;
		public override void InstallBindings() => Container.BindInstance(loginPopupSettings);
	}
}
