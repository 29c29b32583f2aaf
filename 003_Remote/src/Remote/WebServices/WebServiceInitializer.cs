/*
 * Configures the ApiWebKit HTTP layer for one environment. Construct, run by Zenject injection,
 * picks the API address, the OAuth client config and the asset bundle folder name. Start then
 * writes the address, logging, client and timeout settings into Configuration before calling the
 * base start-up. The HTTP log level is stored as four boolean settings that act as cumulative
 * tiers. Initialized and OnInitialized let other code know when Start has finished.
 */
using System;
using BestHTTP.Cookies;
using hg.ApiWebKit;
using hg.ApiWebKit.apis;
using hg.ApiWebKit.providers;
using Installers;
using Installers.ScriptableObjects;
using Remote.WAKExtensions.OAuth2.Models;
using UnityEngine.CrashReportHandler;
using Zenject;
using static Installers.Environment;
using Environment = Installers.Environment;

namespace Remote.WebServices
{
	public class WebServiceInitializer : ApiWebKitInitialize
	{
		/// <summary>
		/// Configuration keys for the four log tiers. HttpLogLevel reads and writes them together.
		/// </summary>
		private const string LOG_ERROR_KEY = "log-ERROR";
		private const string LOG_WARNING_KEY = "log-WARNING";
		private const string LOG_INFO_KEY = "log-INFO";
		private const string LOG_VERBOSE_KEY = "log-VERBOSE";
		
		private const string DEVELOP_BUNDLE_ENVIRONMENT = "Develop";
		private const string STAGING_BUNDLE_ENVIRONMENT = "Staging";
		private const string PRODUCTION_BUNDLE_ENVIRONMENT = "Production";
		
		/// <summary>
		/// One of the three bundle environment names below, chosen by the Environment setter and
		/// used in AssetBundleBaseURL.
		/// </summary>
		private string assetBundleEnvironment;

		private OAuthSettings oAuthSettings;
		private WebSettings webSettings;

		[Inject]
		public void Construct(WebSettings webSettings, Environment environment, OAuthSettings oAuthSettings)
		{
			// Both settings objects must be stored before Environment is assigned, because its
			// setter reads them.
			this.webSettings = webSettings;
			this.oAuthSettings = oAuthSettings;
			
			Environment = environment;
			
			// Runs after the Environment setter, so crash reports carry the bundle environment
			// that setter chose.
			CrashReportHandler.SetUserMetadata("Jalnorex - Environment", assetBundleEnvironment);
		}

		/// <summary>
		/// Write-only. Any value other than the four named cases falls back to the production
		/// address, bundle folder and OAuth config.
		/// </summary>
		private Environment Environment
		{
			set
			{
				switch (value)
				{
					case LocalBuild:
						// When an IDE key is configured, an XDEBUG_SESSION cookie is set for the
						// local address so requests to it start an Xdebug session.
						if (!string.IsNullOrEmpty(webSettings.XDebugIDEKey))
						{
							CookieJar.Set(new Cookie(new Uri(webSettings.LocalWebAddress), "XDEBUG_SESSION", webSettings.XDebugIDEKey, -1L, true));
						}
						ApiUri = webSettings.LocalWebAddress;
						assetBundleEnvironment = DEVELOP_BUNDLE_ENVIRONMENT;
						OAuthClientConfig = oAuthSettings.LocalClientConfig;
						break;
					case Develop:
						ApiUri = webSettings.DevelopWebAddress;
						assetBundleEnvironment = DEVELOP_BUNDLE_ENVIRONMENT;
						OAuthClientConfig = oAuthSettings.DevClientConfig;
						break;
					case Stage:
						ApiUri = webSettings.StageWebAddress;
						assetBundleEnvironment = STAGING_BUNDLE_ENVIRONMENT;
						OAuthClientConfig = oAuthSettings.StageClientConfig;
						break;
					case Prod:
						ApiUri = webSettings.ProdWebAddress;
						assetBundleEnvironment = PRODUCTION_BUNDLE_ENVIRONMENT;
						OAuthClientConfig = oAuthSettings.ProdClientConfig;
						break;
					default:
						ApiUri = webSettings.ProdWebAddress;
						assetBundleEnvironment = PRODUCTION_BUNDLE_ENVIRONMENT;
						OAuthClientConfig = oAuthSettings.ProdClientConfig;
						break;
				}
			}
		}

		/// <summary>
		/// Returns the most detailed tier whose key is true, checking Verbose first. Example: error
		/// and warning keys true with info and verbose false gives Warnings.
		/// </summary>
		public LogSeverity HttpLogLevel
		{
			get
			{
				if (Configuration.GetSetting<bool>(LOG_VERBOSE_KEY))
				{
					return LogSeverity.Verbose;
				}
				if (Configuration.GetSetting<bool>(LOG_INFO_KEY))
				{
					return LogSeverity.Information;
				}
				if (Configuration.GetSetting<bool>(LOG_WARNING_KEY))
				{
					return LogSeverity.Warnings;
				}
				if (Configuration.GetSetting<bool>(LOG_ERROR_KEY))
				{
					return LogSeverity.Errors;
				}
				return LogSeverity.None;
			}
			// Each level turns on its own key and every less detailed one, and turns off the more
			// detailed ones, so the getter reads the same level back.
			set
			{
				switch (value)
				{
					case LogSeverity.None:
						Configuration.SetSetting(LOG_ERROR_KEY, false);
						Configuration.SetSetting(LOG_WARNING_KEY, false);
						Configuration.SetSetting(LOG_INFO_KEY, false);
						Configuration.SetSetting(LOG_VERBOSE_KEY, false);
						break;
					case LogSeverity.Errors:
						Configuration.SetSetting(LOG_ERROR_KEY, true);
						Configuration.SetSetting(LOG_WARNING_KEY, false);
						Configuration.SetSetting(LOG_INFO_KEY, false);
						Configuration.SetSetting(LOG_VERBOSE_KEY, false);
						break;
					case LogSeverity.Warnings:
						Configuration.SetSetting(LOG_ERROR_KEY, true);
						Configuration.SetSetting(LOG_WARNING_KEY, true);
						Configuration.SetSetting(LOG_INFO_KEY, false);
						Configuration.SetSetting(LOG_VERBOSE_KEY, false);
						break;
					case LogSeverity.Information:
						Configuration.SetSetting(LOG_ERROR_KEY, true);
						Configuration.SetSetting(LOG_WARNING_KEY, true);
						Configuration.SetSetting(LOG_INFO_KEY, true);
						Configuration.SetSetting(LOG_VERBOSE_KEY, false);
						break;
					case LogSeverity.Verbose:
						Configuration.SetSetting(LOG_ERROR_KEY, true);
						Configuration.SetSetting(LOG_WARNING_KEY, true);
						Configuration.SetSetting(LOG_INFO_KEY, true);
						Configuration.SetSetting(LOG_VERBOSE_KEY, true);
						break;
					default:
						// Any value outside the five levels throws.
						throw new ArgumentOutOfRangeException();
				}
			}
		}
		
		public string ApiUri { get; private set; }

		/// <summary>
		/// Built from RemoteWebAddress rather than ApiUri, with the folder chosen by the
		/// environment. It is only complete after Construct has set assetBundleEnvironment.
		/// </summary>
		public string AssetBundleBaseURL => $"https://assetbundles.{webSettings.RemoteWebAddress}/v4/{assetBundleEnvironment}";
		public OAuthSettings.ClientConfig OAuthClientConfig { get; private set; }

		/// <summary>
		/// The settings are written before base.Start, so they are in place when the base start-up
		/// runs. Initialized is set before OnInitialized fires, so handlers already see true.
		/// </summary>
		public override void Start()
		{
			// Resets logging to errors only on every start, overwriting any stored tiers.
			HttpLogLevel = LogSeverity.Errors;
			// ApiUri must already have been chosen by Construct, otherwise the base URI is null.
			Configuration.SetBaseUri("localhost", ApiUri);
			Configuration.SetSetting("default-http-client", typeof(HttpBestHttpClient));
			Configuration.SetSetting("request-timeout", webSettings.TimeoutLength);
			Configuration.SetSetting("destroy-operation-on-completion", true);
			base.Start();
			Initialized = true;
			OnInitialized?.Invoke(this, EventArgs.Empty);
		}

		public bool Initialized { get; private set; }
		public event EventHandler OnInitialized;
	}
}
