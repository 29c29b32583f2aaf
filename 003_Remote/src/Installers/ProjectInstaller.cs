/*
 * Builds the project-wide Zenject container. It holds the signal bus, several MonoBehaviour
 * services each created on a new GameObject, loaders, popups and a UI shield instantiated from
 * prefabs in Settings, two SQL databases, and login, user and family-mode services, with the web
 * bindings from WebProjectInstaller added last. The server Environment is chosen once at install
 * time by GetServerEnvironment, which reads the Cloud Build manifest from Resources through
 * GetCloudBuildManifest. DisplayCommitHash uses the same manifest to append the app version and a
 * short commit id to a debug canvas. Settings and WebSettings must already be injected when
 * InstallBindings runs.
 */
using App;
using Analytics;
using AssetManagement;
using Data.Local;
using Database;
using Demo;
using Remote;
using Remote.Family;
using Remote.WebServices;
using SceneObjectManagement;
using UI.BlockUI;
using UI.UIElements;
using UI.UIElements.Popup;
using Users;
using Utils;
using Utils.DevelopmentTools;
using Utils.Timer;
using WorldObject.Environments;
using Environment = Installers.Environment;
using Zenject;
using SimpleSQL;
using I2.Loc;
using System.Collections.Generic;
using Newtonsoft.Json;
using Installers.ScriptableObjects;
using Installers.WebInstallers;
using UnityEngine;
using UnityEngine.UI;

namespace Installers {
	public class ProjectInstaller : MonoInstaller {
		[Inject] readonly Settings settings;
		[Inject] readonly WebSettings webSettings;

		[Inject(Optional = true)]
		ClassroomCache classroomCache;
		/// <summary>
		/// Bound elsewhere under the id "TestMode". When no such binding exists, the optional
		/// injection leaves it false; when it is true, GetServerEnvironment returns Develop without
		/// reading the manifest.
		/// </summary>
		[Inject(Id = "TestMode", Optional = true)]
		bool testMode;

		public override void InstallBindings () {
			// Installs the SignalBus so that signal declarations and subscribers resolved from
			// this container can find it.
			SignalBusInstaller.Install(Container);
			
			Container
				.Bind<DeepLinkFileWatcher>().FromNewComponentOnNewGameObject()
				.AsSingle().NonLazy();
			
			Container.Bind<StreamingAssetManager>().AsSingle();

			// NonLazy so its constructor runs when the container starts, even if nothing injects
			// it.
			Container.Bind<LitJsonCustomImporters>().AsSingle().NonLazy();

			Container.Bind<LanguageModel>().AsSingle();

			Container.BindFactory<
				InternetTester,
				InternetTester.Factory> ();

			Container
				.BindInterfacesAndSelfTo<LanguageManager> ()
				.AsSingle ()
				.NonLazy ();

			Container
				.Bind<AssetLoader> ()
				.FromNewComponentOnNewGameObject()
				.AsSingle ();

			Container
				.Bind<IAnalyticsManager> ()
				.To<UnityAnalyticsManager> ()
				.AsSingle ();

			Container
				.Bind<AsyncProcessor> ()
				.FromNewComponentOnNewGameObject ()
				.AsSingle ();

			Container
				.Bind<UserInteractionDetector> ()
				.FromNewComponentOnNewGameObject ()
				.AsSingle ();

			Container.Bind<LocalDataManager> ().AsSingle ();

			// Each Create instantiates a new copy of the loader prefab from Settings and returns
			// its loader component.
			Container
				.BindFactory<
					SpinLoader,
					SpinLoader.Factory> ()
				.FromComponentInNewPrefab (settings.SpinLoaderPrefab);

			Container
				.BindFactory<
					StillLoader,
					StillLoader.Factory> ()
				.FromComponentInNewPrefab (settings.StillLoaderPrefab);

			InstallDatabases ();

			Container
				.Bind<WebServiceInitializer>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<EnvironmentsManager> ()
				.AsSingle ()
				.NonLazy ();

			Container
				.Bind<ThemesManager> ()
				.AsSingle ()
				.NonLazy ();

			Container
				.BindFactory<
					Remote.WebServices.Responses.DataModels.UserEntity,
					User,
					User.Factory> ()
				.FromFactory<User.CustomFactory> ();

			// Computed once and bound as an instance, so every consumer injecting Environment
			// receives the value picked here at install time.
			Container.BindInstance (GetServerEnvironment ());

			// Transient gives each injection its own PromiseTimerWrapper. In contrast,
			// PromiseWaiter below is one shared instance that is also registered as ITickable, so
			// Zenject ticks it every frame.
			Container
				.Bind<ITimer> ()
				.To<PromiseTimerWrapper> ()
				.AsTransient ();
			Container
				.Bind<PromiseWaiter, ITickable> ()
				.To<PromiseWaiter> ()
				.AsSingle ();
			Container
				.Bind<IStopwatch> ()
				.To<Stopwatch> ()
				.AsTransient ();

			Container.BindInterfacesTo<LoginManager>().AsSingle();
			
			Container.Bind<LoginExceptionNotifier>().AsSingle();

			// Create takes a string and then a BearType, in that order; the small popup below uses
			// the same signature with its own prefab.
			Container
				.BindFactory<
					string,
					BearPopUp.BearType,
					BigBearPopup,
					BigBearPopup.Factory> ()
				.FromComponentInNewPrefab (settings.BigBearPopUp);

			Container
				.BindFactory<
					string,
					BearPopUp.BearType,
					SmallBearPopUp,
					SmallBearPopUp.Factory> ()
				.FromComponentInNewPrefab (settings.SmallBearPopUp);

			Container
				.BindFactory<
					bool,
					UiShield,
					UiShield.Factory> ()
				.FromComponentInNewPrefab (settings.UIShield);

			Container
				.BindInterfacesAndSelfTo<StillLoaderManager> ()
				.AsSingle ();

			Container
				.Bind<UIBlockerEventDispatcher> ()
				.AsSingle ();

			// IfNotBound keeps any ClassroomCache already bound in this container instead of
			// adding a second binding.
			Container
				.Bind<ClassroomCache> ()
				.AsSingle ()
				.IfNotBound ();

			Container
				.BindInterfacesTo<UserManager> ()
				.AsSingle ();
			
			Container.Bind<DemoManager>().AsSingle();

			Container
				.Bind<FamilyModeModel> ()
				.AsSingle ()
				.NonLazy ();

			Container
				.Bind<FamilyModeController> ()
				.AsSingle ()
				.NonLazy ();

			WebProjectInstaller.Install (Container);
		}

		void InstallDatabases () {
			// Two SimpleSQLManager bindings coexist, and each When condition selects one by the
			// injecting type and member name. DatabaseManager's members must therefore keep the
			// names staticDatabase and dynamicDatabase, or neither binding matches.
			Container
				.Bind<SimpleSQLManager> ()
				.FromComponentInNewPrefab (GetStaticDB ())
				.When (context =>
					context.ObjectType == typeof (DatabaseManager) &&
					context.MemberName == "staticDatabase");

			Container
				.Bind<SimpleSQLManager> ()
				.FromComponentInNewPrefab (settings.DynamicDatabase)
				.When (context =>
					context.ObjectType == typeof (DatabaseManager) &&
					context.MemberName == "dynamicDatabase");
				
			Container
				.BindInterfacesAndSelfTo<DatabaseManager> ()
				.AsSingle ();
		}

		SimpleSQLManager GetStaticDB () {
			return settings.StaticDatabase;
		}

		/// <summary>
		/// Checks in this order: test mode gives Develop; no manifest gives Prod; otherwise the
		/// lowercased target name is checked for "production", then "stage", then "develop",
		/// falling back to Prod. For example, "Android-Stage" yields Stage, while a name containing
		/// both "production" and "develop" yields Prod because production is tested first.
		/// </summary>
		Environment GetServerEnvironment () {
			if ( testMode ) {
				return Environment.Develop;
			}

			Dictionary<string, object> cloudBuildManifestDict;
			// A true result means the manifest is missing or could not be parsed, so such builds
			// default to Prod.
			if ( GetCloudBuildManifest(out cloudBuildManifestDict) ) {
				return Environment.Prod;
			}

			// Reached only with a parsed manifest, and assumes the key cloudBuildTargetName is
			// present in it.
			var cloudBuildTargetName
				= cloudBuildManifestDict["cloudBuildTargetName"].ToString();
			if ( cloudBuildTargetName.ToLower().Contains("production") ) {
				return Environment.Prod;
			}

			if ( cloudBuildTargetName.ToLower().Contains("stage") ) {
				return Environment.Stage;
			}

			if ( cloudBuildTargetName.ToLower().Contains("develop") ) {
				return Environment.Develop;
			}

			return Environment.Prod;
		}

		/// <summary>
		/// Does nothing without a manifest. Otherwise it instantiates the DebugUI canvas through
		/// the container and, if a Text child exists, appends the version and the first six
		/// characters of scmCommitId to its existing text, for example "1.2.0 - a1b2c3".
		/// </summary>
		public void DisplayCommitHash () {
			Dictionary<string, object> cloudBuildManifestDict;
			if ( GetCloudBuildManifest(out cloudBuildManifestDict) ) {
				return;
			}

			var debugText = Container
				.InstantiatePrefab(settings.DebugUI)
				.GetComponentInChildren<Text>();
			if ( debugText != null ) {
				debugText.text = string.Format(
					debugText.text + "{0} - {1}",
					Application.version,
					cloudBuildManifestDict["scmCommitId"].ToString().Substring(0, 6));
			}
		}

		/// <summary>
		/// The result is inverted: true means no usable manifest (the asset was not found under
		/// Resources, or the JSON deserialized to null), and false means manifestDict holds the
		/// parsed top-level keys.
		/// </summary>
		static bool GetCloudBuildManifest (out Dictionary<string, object> manifestDict) {
			manifestDict = null;

			var manifestTextAsset
				= Resources.Load("UnityCloudBuildManifest.json") as TextAsset;
			if ( manifestTextAsset == null ) {
				return true;
			}

			manifestDict
				= JsonConvert.DeserializeObject<Dictionary<string, object>>(
					manifestTextAsset.text);
			if ( manifestDict==null ) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Assigned in the inspector. This installer reads the loader, popup, shield, database and
		/// DebugUI fields from it.
		/// </summary>
		[System.Serializable]
		public class Settings {
			public GameObject BigBearPopUp;
			public Sprite BuilderBear;
			public CommitStore CommitStore;
			public Canvas DebugUI;
			public LanguageSource DevLanguageSource;
			public SimpleSQLManager DynamicDatabase;
			public Sprite ExplorerBear;
			public GameObject HappyBears;
			public GameObject HappyBuilder;
			public GameObject HappyElder;
			public GameObject HappyRanger;
			public GameObject HappyWriter;
			public Sprite OldBear;
			public GameObject OldBearAnimated;
			public LanguageSource ProdLanguageSource;
			public GameObject SmallBearPopUp;
			public Sprite SmallBuilderBear;
			public Sprite SmallOldBear;
			public Sprite SmallRangerBear;
			public Sprite SmallWriterBear;
			public GameObject SpinLoaderPrefab;
			public LanguageSource StagingLanguageSource;
			public SimpleSQLManager StaticDatabase;
			public SimpleSQLManager StaticDatabaseLocal;
			public GameObject StillLoaderPrefab;
			public TextAsset StreamedBundleVersion;
			public GameObject UIShield;
			public string VersionNumber;
			public Sprite WriterBear;
			public GameObject WriterBearAnimated;
		}
	}
}
