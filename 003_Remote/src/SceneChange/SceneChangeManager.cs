/*
 * Moves the game between scenes and carries chosen objects into the new scene's dependency
 * container. Every ChangeScene overload builds a binding callback and passes it to the core
 * overload, which closes windows, unblocks the UI shield, sends an analytics event and starts a
 * coroutine. After a fixed update, the coroutine raises ChangeEvent and loads the scene in single
 * mode with those bindings. Outside the login screen, it also listens for logout and returns to
 * the login screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Analytics;

using JetBrains.Annotations;

using Remote;

using UI;
using UI.BlockUI;

using UnityEngine;
using UnityEngine.CrashReportHandler;
using UnityEngine.SceneManagement;

using Users.Interfaces;

using Utils;

using Zenject;

using Scene = UnityEngine.SceneManagement.Scene;

namespace SceneChange
{
	public class SceneChangeManager : IDisposable
	{
		private readonly IAnalyticsManager analyticsManager;
		private readonly AsyncProcessor asyncProcessor;
		/// <summary>
		/// Optional; when null, no overload binds a user into the next scene.
		/// </summary>
		private readonly IPlayer loggedInUser;
		private readonly ZenjectSceneLoader sceneLoader;
		private readonly IUIManager uiManager;
		private readonly UIShieldManager uiShield;
		private readonly StillLoaderManager stillLoaderManager;
		private readonly ILoginManager loginManager;

		public SceneChangeManager(ZenjectSceneLoader loader,
		                          AsyncProcessor asyncProcessor,
		                          UIShieldManager uiShield,
		                          IUIManager uiManager,
		                          IAnalyticsManager analyticsManager,
		                          StillLoaderManager stillLoaderManager,
		                          ILoginManager loginManager,
		                          IPlayer loggedInUser = null)
		{
			this.sceneLoader = loader;
			this.asyncProcessor = asyncProcessor;
			this.uiShield = uiShield;
			this.uiManager = uiManager;
			this.analyticsManager = analyticsManager;
			this.loggedInUser = loggedInUser;
			this.stillLoaderManager = stillLoaderManager;
			this.loginManager = loginManager;

			// Records in crash reports the scene that is active when this manager is built.
			CrashReportHandler.SetUserMetadata("Jalnorex - Scene", Scenes.CurrentScene.ToString());

			// On the login screen no logout listener is attached; Dispose still removes the
			// handler, and removing a handler that was never added has no effect.
			if (Scenes.CurrentScene != GameScene.LoginScreen)
				loginManager.OnLogout += OnLogout;
		}

		public void Dispose()
		{
			loginManager.OnLogout -= OnLogout;
		}

		private void OnLogout(object sender, EventArgs e)
		{
			// false keeps the logged-in user out of the login screen's container.
			ChangeScene(GameScene.LoginScreen, false);
		}

		[PublicAPI] public event EventHandler<GameScene> ChangeEvent;

		public void ChangeScene(GameScene scene, bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				// The user is bound by its runtime type, with its interfaces and that class, so
				// the new scene can request it as IPlayer or as the concrete type.
				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}

		public void ChangeScene(GameScene scene, Action<DiContainer> extraBindings)
		{
			// Only the world editor and play mode scenes call BlockUi(false) on the still loader
			// before loading.
			if (scene == GameScene.WorldEditor || scene == GameScene.PlayMode)
			{
				stillLoaderManager.BlockUi(false);
			}

			// Close all popups on scene change
			uiManager.HideAllWindow();
			// Runs synchronously, before the deferred load, as do the analytics event and the
			// closing of popups.
			uiShield.UnblockUi(true);

			analyticsManager.SendCustomEvent("Jalnorex.LoadScene", new Dictionary<string, object>
			{
				{ "SceneName", scene.ToString() }
			});

			// The coroutine runs on the AsyncProcessor, so the load happens after ChangeScene
			// returns, not within this call.
			asyncProcessor.StartCoroutine(ChangeSceneOnUpdate(scene, extraBindings));
		}

		/// <summary>
		/// Use this method when you want to execute a scene transition, it will execute exactly before the next frame
		/// </summary>
		/// <param name="scene">The scene you want.</param>
		/// <param name="extraBindings">Extra bindings you want but don't have access to.</param>
		/// <returns></returns>
		private IEnumerator ChangeSceneOnUpdate(GameScene scene, Action<DiContainer> extraBindings)
		{
			// Waits until after the next fixed update step, so the load never runs inside the
			// ChangeScene call itself.
			yield return new WaitForFixedUpdate();
			// Listeners hear the target scene before it is loaded.
			ChangeEvent?.Invoke(this, scene);

			// Throws KeyNotFoundException if the scene has no entry in GameSceneIdentifiers.
			var sceneName = Scenes.GameSceneIdentifiers[scene];
			// Single mode unloads the current scenes; extraBindings runs on the new scene's
			// container, so instances bound there are injectable in it.
			sceneLoader.LoadScene(sceneName, LoadSceneMode.Single, extraBindings);
		}

		/// <summary>
		/// Each value is bound under its generic type argument, so T1 decides the type the new
		/// scene asks for; the user binding follows the same rule as the plain overload.
		/// </summary>
		public void ChangeScene<T1>(GameScene scene, T1 inject1, bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				container.BindInstance(inject1);

				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}

		/// <summary>
		/// The overloads up to six values differ only in how many instances they bind before the
		/// user.
		/// </summary>
		public void ChangeScene<T1, T2>(GameScene scene, T1 inject1, T2 inject2, bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				container.BindInstance(inject1);
				container.BindInstance(inject2);

				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}

		public void ChangeScene<T1, T2, T3>(GameScene scene,
		                                    T1 inject1,
		                                    T2 inject2,
		                                    T3 inject3,
		                                    bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				container.BindInstance(inject1);
				container.BindInstance(inject2);
				container.BindInstance(inject3);

				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}

		public void ChangeScene<T1, T2, T3, T4>(GameScene scene,
		                                        T1 inject1,
		                                        T2 inject2,
		                                        T3 inject3,
		                                        T4 inject4,
		                                        bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				container.BindInstance(inject1);
				container.BindInstance(inject2);
				container.BindInstance(inject3);
				container.BindInstance(inject4);

				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}

		public void ChangeScene<T1, T2, T3, T4, T5>(GameScene scene,
		                                            T1 inject1,
		                                            T2 inject2,
		                                            T3 inject3,
		                                            T4 inject4,
		                                            T5 inject5,
		                                            bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				container.BindInstance(inject1);
				container.BindInstance(inject2);
				container.BindInstance(inject3);
				container.BindInstance(inject4);
				container.BindInstance(inject5);

				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}

		public void ChangeScene<T1, T2, T3, T4, T5, T6>(GameScene scene,
		                                                T1 inject1,
		                                                T2 inject2,
		                                                T3 inject3,
		                                                T4 inject4,
		                                                T5 inject5,
		                                                T6 inject6,
		                                                bool includeLoggedInUser = true)
		{
			ChangeScene(scene, container =>
			{
				container.BindInstance(inject1);
				container.BindInstance(inject2);
				container.BindInstance(inject3);
				container.BindInstance(inject4);
				container.BindInstance(inject5);
				container.BindInstance(inject6);

				if (includeLoggedInUser && loggedInUser != null)
					container.BindInterfacesAndSelfTo(loggedInUser.GetType()).FromInstance(loggedInUser);
			});
		}
	}
}
