/*
 * Drives the login scene from startup to the main menu. Initialize loads the language data, then
 * checks the static database. It either builds the login canvas or shows an error popup that quits
 * the game. Two one-shot handlers carry the rest: the screen model's animation event requests all
 * asset bundles. The bundles-ready event fetches the static database from remote, removes the
 * login canvas and changes scene with the logged-in user bound into the next container.
 */
using System;
using System.Collections;
using Database;
using LoginScreen.LoginFlow;
using SceneChange;
using UI;
using UI.UIElements.Popup;
using Users;
using Users.Interfaces;
using Utils;
using Commands;
using Zenject;
using AssetManager = AssetManagement.AssetManager;
using DatabaseManager = Database.DatabaseManager;

namespace LoginScreen
{
	public class LoginScreenManager : IInitializable
	{
		private readonly AssetManager assetManager;
		private readonly AsyncProcessor asyncProcessor;
		private readonly DatabaseManager dbManager;
		private readonly AssetManagement.LanguageLoader languageLoader;
		private readonly EventLoginCanvasLoader.Factory loginCanvasFactory;
		private readonly QuitGameCommand quitCommand;
		private readonly SceneChangeManager sceneManager;
		private readonly LoginScreenModel screenModel;
		private readonly IUIManager uiManager;
		private EventLoginCanvasLoader loginScreenCanvas;

		[Inject]
		public LoginScreenManager(SceneChangeManager sceneManager, EventLoginCanvasLoader.Factory loginCanvasFactory, IUIManager uiManager,
			LoginScreenModel screenModel, AssetManager assetManager, DatabaseManager dbManager, AsyncProcessor asyncProcessor, AssetManagement.LanguageLoader languageLoader, QuitGameCommand quitCommand)
		{
			this.languageLoader = languageLoader;
			this.uiManager = uiManager;
			this.quitCommand = quitCommand;
			this.loginCanvasFactory = loginCanvasFactory;
			this.screenModel = screenModel;
			this.assetManager = assetManager;
			this.dbManager = dbManager;
			this.sceneManager = sceneManager;
			this.asyncProcessor = asyncProcessor;
		}

		public void Initialize()
		{
			// The first Catch logs a language loading failure and lets the chain continue, so the
			// screen still starts; the last Catch logs failures of the setup itself.
			languageLoader.ChargeRightSpreadsheet().Catch(exception => UnityEngine.Debug.LogException(exception)).Then(() =>
			{
				InitAssetsLoaded();
				// The handlers are attached even when the database test fails and the quit popup
				// is shown.
				screenModel.AnimationPlayedEvent += OnAnimationPlayed;
				assetManager.AllBundlesReadyEvent += OnAllAssetsReady;
			}).Catch(exception => UnityEngine.Debug.LogException(exception));
		}

		private bool TestDatabase()
		{
			try
			{
				// Any query serves as a probe. Only a NullReferenceException counts as failure;
				// any other exception is logged and the test still passes.
				dbManager.StaticDatabase.Table<int>();
			}
			catch (NullReferenceException nullReferenceException)
			{
				UnityEngine.Debug.LogException(nullReferenceException);
				return false;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				return true;
			}

			return true;
		}

		private void InitAssetsLoaded()
		{
			if (TestDatabase())
			{
				loginScreenCanvas = loginCanvasFactory.Create();
			}
			else
			{
				// The game quits once the popup's promise resolves.
				uiManager.ShowTextBtnPopup(I2.Loc.LocalizationManager.GetTranslation("multiple_instance_error"), I2.Loc.LocalizationManager.GetTranslation("Quitter"), BearPopUp.BearType.WriterAnimated).Then(() => quitCommand.Execute());
			}
		}

		private void OnAnimationPlayed(object sender, EventArgs e)
		{
			// Each handler removes itself first, so it runs at most once even if the event is
			// raised again.
			screenModel.AnimationPlayedEvent -= OnAnimationPlayed;
			assetManager.RequestAllAssetBundles();
		}

		private void OnAllAssetsReady(object sender, EventArgs e)
		{
			assetManager.AllBundlesReadyEvent -= OnAllAssetsReady;

			// The scene changes only after the remote static database load resolves; a rejection
			// is just logged and the scene stays.
			dbManager.StaticDatabase.GetComponent<LoadDatabase>().GetStaticDBFromRemote().Then(() =>
			{
				UnityEngine.Object.Destroy(loginScreenCanvas);
				asyncProcessor.StartCoroutine(ChangeScene());
				UnityEngine.Resources.UnloadAsset(loginScreenCanvas);
				loginScreenCanvas = null;
			}).Catch(exception => UnityEngine.Debug.LogException(exception));
		}

		private IEnumerator ChangeScene()
		{
			// Runs as a coroutine on asyncProcessor, so the scene change starts one fixed update
			// after the canvas is destroyed.
			yield return new UnityEngine.WaitForFixedUpdate();
			sceneManager.ChangeScene(GameScene.MainMenu, container =>
			{
				// Binding by the runtime type plus its interfaces lets main menu code inject the
				// user as IPlayer or as its concrete class.
				container.BindInterfacesAndSelfTo(screenModel.LoggedInUser.GetType()).FromInstance(screenModel.LoggedInUser);

				if (!String.IsNullOrEmpty(screenModel.MainMenuDeepLink))
				{
					// The main menu container gets this string binding only when a deep link was
					// set.
					container.BindInstance(screenModel.MainMenuDeepLink).AsSingle();
				}
			});
		}
	}
}
