/*
 * Loads the login screen canvas prefab for the current scheduled event from streaming asset
 * bundles, falling back to the default bundle if that load fails. The loaded prefab is
 * instantiated under this object through the DI container, renamed, and then the serialized
 * LoginScreenCanvas is initialized. If both loads fail, or instantiation throws, the exception is
 * logged and an OK popup shows a localized error with a fixed code. Zenject must inject Construct
 * before Unity calls Start.
 */
using System;
using AssetManagement;
using Installers;
using I2.Loc;
using MainMenu.ChooseClassroom.Controller;
using LoginScreen.UpdateIndicator;
using RSG;
using ScheduledEvent;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using Utils;
using Zenject;

namespace LoginScreen {
	public class EventLoginCanvasLoader : MonoBehaviour {
		private const string DEFAULT_LOGIN_ASSET_BUNDLE = "local/default_loginscreen";
		private const string DEFAULT_LOGIN_ASSET_NAME = "LoginScreenCanvas";

		/// <summary>
		/// Instances are renamed to this value so the animation hierarchy can find the canvas by
		/// name.
		/// </summary>
		[Tooltip("The name of the canvas must correspond to the root of the animation hierarchy.")]
		[SerializeField]
		private string loginCanvasName;
		[SerializeField]
		private LoginScreenCanvas loginCanvasScript;
		private DiContainer diContainer;
		private ScheduledEventManager scheduledEventManager;
		private StreamingAssetManager streamingManager;
		private IUIManager uiManager;

		public class Factory : PlaceholderFactory<EventLoginCanvasLoader> {
			[Inject]
			public Factory() { }
		}

		[Inject]
		private void Construct(LoginScreenInstaller.Settings settings, DiContainer diContainer, ScheduledEventManager scheduledEventManager, StreamingAssetManager streamingManager, IUIManager uiManager) {
			this.diContainer = diContainer;
			this.scheduledEventManager = scheduledEventManager;
			this.streamingManager = streamingManager;
			this.uiManager = uiManager;
		}

		public void Start() {
			// The first Catch swaps a failed event load for the default load, so the following
			// Then gets whichever prefab loaded.
			PromiseUtil.Catch(InitLoginCanvas(),
				(Exception ex) => {
					Debug.LogException(ex);
					return streamingManager.Load<GameObject>(DEFAULT_LOGIN_ASSET_BUNDLE, DEFAULT_LOGIN_ASSET_NAME);
				}).Then(gameObject => {
					GameObject loginCanvas = diContainer.InstantiatePrefab(gameObject, transform);
					loginCanvas.name = loginCanvasName;
					// Initialize runs only after the prefab exists, so components set up during
					// instantiation are ready first.
					loginCanvasScript.Initialize();
				}).Catch(ex => {
					Debug.LogException(ex);
					uiManager.ShowOkPopup(string.Format(LocalizationManager.GetTranslation("error_code_message"), "531-247"), BearPopUp.BearType.None, false);
				});
		}

		private IPromise<GameObject> InitLoginCanvas() {
			string assetBundle;
			string assetName;
			// None and any unlisted value use the default pair. For example, Halloween gives
			// "local/halloween_loginscreen" and "HalloweenLoginScreenCanvas".
			switch (scheduledEventManager.CurrentEvent) {
				case ScheduledEvent.ScheduledEvent.Christmas:
					assetBundle = "local/christmas_loginscreen";
					assetName = "ChristmasLoginScreenCanvas";
					break;
				case ScheduledEvent.ScheduledEvent.Easter:
					assetBundle = "local/easter_loginscreen";
					assetName = "EasterLoginScreenCanvas";
					break;
				case ScheduledEvent.ScheduledEvent.Halloween:
					assetBundle = "local/halloween_loginscreen";
					assetName = "HalloweenLoginScreenCanvas";
					break;
				case ScheduledEvent.ScheduledEvent.Summer:
					assetBundle = "local/summer_loginscreen";
					assetName = "SummerLoginScreenCanvas";
					break;
				case ScheduledEvent.ScheduledEvent.None:
				default:
					assetBundle = DEFAULT_LOGIN_ASSET_BUNDLE;
					assetName = DEFAULT_LOGIN_ASSET_NAME;
					break;
			}

			return streamingManager.Load<GameObject>(assetBundle, assetName);
		}
	}
}
