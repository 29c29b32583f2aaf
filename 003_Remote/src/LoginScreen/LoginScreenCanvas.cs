/*
 * Runs the login screen sequence once the canvas is initialized. It rebinds the Animator and fades
 * the campfire in. It then checks for client updates: a major update creates the update indicator,
 * and any other result opens the login popup. The popup chain runs login, then the news asset
 * flow, then the "LoggedIn" animation, and finally marks the main menu animation as started on the
 * shared LoginScreenModel. Campfire must be assigned before Initialize is called. The model
 * subscription made in Construct is removed in OnDestroy.
 */
using System;
using AssetManagement;
using Commands.PromiseCommands;
using DG.Tweening;
using DG.Tweening.Core;
using LoginScreen.LoginFlow;
using LoginScreen.UpdateIndicator;
using MainMenu.ChooseClassroom.Controller;
using RSG;
using UI;
using Users.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Zenject;

namespace LoginScreen {
	/// <summary>
	/// Orchestration class for the LoginScreen prefab. It instantiates login popups and animates the screen objects.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class LoginScreenCanvas : MonoBehaviour {
		private AnimationChainablePromiseCommand.Factory animationPromiseFactory;
		private ClientUpdateManager clientUpdateManager;
		private LoginPopup loginPopup;
		private LoginPopup.Factory loginPopupFactory;
		private MajorUpdateIndicator.Factory majorUpdateFactory;
		private NewsManager newsManager;
		private RSG.IPromise promise;
		private LoginScreenModel screenModel;

		#region LoginScreen
		/// <summary>
		/// Assigned from outside, by the components binder in the prefab. Initialize dereferences
		/// it, so it must not be null by then.
		/// </summary>
		public Image Campfire { private get; set; }

		/// <summary>
		/// Undoes the subscription made in Construct so the shared model no longer holds this
		/// destroyed component.
		/// </summary>
		private void OnDestroy() {
			screenModel.MainMenuAnimationStartedEvent -= OnMainMenuAnimationStart;
			screenModel = null;
		}

		#endregion LoginScreen

		#region Zenject
		[Inject]
		protected virtual void Construct(AnimationChainablePromiseCommand.Factory animationFactory, LoginScreenModel screenModel, LoginPopup.Factory loginPopupFactory, NewsManager newsManager, ClientUpdateManager clientUpdateManager, MajorUpdateIndicator.Factory majorUpdateFactory) {
			this.majorUpdateFactory = majorUpdateFactory;
			this.animationPromiseFactory = animationFactory;
			this.screenModel = screenModel;
			this.screenModel.MainMenuAnimationStartedEvent += OnMainMenuAnimationStart;
			this.loginPopupFactory = loginPopupFactory;
			this.newsManager = newsManager;
			this.clientUpdateManager = clientUpdateManager;
		}

		#endregion Zenject

		public void Initialize() {
			var animator = GetComponent<Animator>();
			// Rebinding resets the Animator so the screen animation starts fresh for the newly
			// instantiated canvas.
			animator.Rebind();
			Campfire.gameObject.SetActive(true);
			// Alpha starts at 0 so the fade below runs from invisible to fully opaque.
			Campfire.color = new Color32(255, 255, 255, 0);

			TweenCallback animationDone = () => {
				clientUpdateManager.CheckForUpdates().Then(update => {
					if (update.UpdateType == ClientUpdateManager.UpdateType.MAJOR) {
						majorUpdateFactory.Create();
					} else {
						// An exception from ShowLoginPopup is logged here instead of escaping into
						// the update-check callback.
						try {
							ShowLoginPopup();
						} catch (Exception ex) {
							Debug.LogException(ex);
						}
					}
				});
			};

			// The fade to alpha 1 takes 1 second after a 0.9 second delay, so the update check
			// starts about 1.9 seconds after Initialize.
			TweenSettingsExtensions.OnComplete(TweenSettingsExtensions.SetDelay(Campfire.DOFade(1f, 1), 0.9f), animationDone);
		}

		private void ShowLoginPopup() {
			loginPopup = loginPopupFactory.Create();
			// Each step starts only after the previous promise resolves. A failure skips the
			// remaining steps and is logged by the final Catch.
			loginPopup.StartLoginFlow()
				.Then(() =>
				{
					return newsManager.StartNewsAssetsFlow();
				})
				.Then(() =>
				{
					return animationPromiseFactory.Create("LoggedIn", GetComponent<Animator>()).Execute();
				})
				.Then(() =>
				{
					// This runs only after the "LoggedIn" animation promise resolves, and it also
					// records that the animation has played.
					screenModel.MainMenuAnimationStarted();
					screenModel.IsAnimationPlayed = true;
				})
				.Catch(Debug.LogException);
		}

		private void OnMainMenuAnimationStart(object sender, EventArgs e) {
			GetComponent<Animator>().StopPlayback();
		}
	}
}
