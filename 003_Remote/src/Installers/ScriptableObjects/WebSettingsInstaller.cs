/*
 * Binds backend connection settings and OAuth settings from one Unity asset into the Zenject
 * container. WebSettings holds one address per backend environment plus development switches such
 * as a local proxy, timeout and HTTP log level; no address is picked in this code.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using Remote.WAKExtensions.OAuth2.Models;
using hg.ApiWebKit;

namespace Installers.ScriptableObjects
{
    [UsedImplicitly]
    [CreateAssetMenu(fileName = "WebSettingsInstaller", menuName = "Installers/WebSettingsInstaller")]
    public class WebSettingsInstaller : ScriptableObjectInstaller<WebSettingsInstaller>
    {
        public WebSettings WebSettingsInstance;
		public OAuthSettings OAuthSettingsInstance;
		
        public override void InstallBindings()
        {
            Container.BindInstance(WebSettingsInstance);
			Container.BindInstance(OAuthSettingsInstance);
        }
    }

    /// <summary>
    /// Serializable so these values are edited and stored on the installer asset and injected as
    /// one WebSettings object.
    /// </summary>
    [System.Serializable]
    public class WebSettings
    {
        /// <summary>
        /// Header attributes only group the fields in the Unity Inspector.
        /// </summary>
        [Header("Backend URI Settings")]
        public string RemoteWebAddress;
        public string LocalWebAddress;
        public string DevelopWebAddress;
        public string StageWebAddress;
        public string ProdWebAddress;
		
        [Header("Misc. Development Settings")]
        public bool UseLocalProxy;
        /// <summary>
        /// Initializers such as this apply to newly created assets; Unity keeps the serialized
        /// value afterwards, so changing a default here does not alter existing assets.
        /// </summary>
        public Environment DevelopmentEnvironment = Environment.Develop;
        public float TimeoutLength = 30.0f;
        public string LocalProxyAddress = "http://localhost:8888";
        public LogSeverity HTTPLogSeverity = LogSeverity.TOKENS;
        public string XDebugIDEKey = "";
    }
}
