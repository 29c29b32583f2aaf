/*
 * Decides after login whether to show a news popup, and shows it if needed. It fetches the remote
 * bundle versions, skips demo, guest and news-blocked users, and compares the last popup version
 * the user saw with the remote news bundle version. If the user is behind, it downloads the news
 * bundle when the local copy is older, records the remote version on the user, and instantiates
 * the popup prefab through the DI container. The promise from StartNewsAssetsFlow settles when the
 * popup window closes. Errors are logged and handled there, so they do not reach the caller.
 */
using System;
using System.Collections.Generic;
using AssetManagement;
using Data.Local;
using LoginScreen;
using Remote;
using RSG;
using UI;
using UI.Behaviors;
using UnityEngine;
using Utils;
using Zenject;

namespace AssetManagement {
    public class NewsManager {
        private readonly AssetLoader assetLoader;
        private readonly IBundleLoader bundleLoader;
        private readonly DiContainer diContainer;
        private readonly LocalDataManager localDataManager;

        private readonly ILoginManager loginManager;
        private readonly IUIManager uiManager;
        private readonly string versionURL;
        private LoginScreenModel loginScreenModel;
        private GameObject gameObject;
        private bool hasLoadStarted;
        private int remoteNewsVersion;

        private Promise showNewsPromise;
        private BaseUIWindow window;
        private const string NEWS_BUNDLE_NAME = "news";
        private const string NEWS_PREFAB_NAME = "NewsPopup";

        [Inject]
        public NewsManager(LocalDataManager localDataManager,
                           IBundleLoader bundleLoader,
                           AssetLoader assetLoader,
                           IUIManager uiManager,
                           DiContainer diContainer,
                           ILoginManager loginManager,
                           LoginScreenModel loginScreenModel) {
            this.bundleLoader = bundleLoader;
            this.localDataManager = localDataManager;
            this.assetLoader = assetLoader;
            this.uiManager = uiManager;
            this.diContainer = diContainer;
            this.loginManager = loginManager;
            this.loginScreenModel = loginScreenModel;
        }

        public IPromise StartNewsAssetsFlow() {
            // The remote versions must be fetched first, because the comparison reads the remote
            // news version from localDataManager.
            return bundleLoader.GetInitialRemoteVersions().Then(remoteVersion => CompareVersionsAndShow()).Catch(Debug.LogException);
        }

        private IPromise CompareVersionsAndShow() {
            if (loginScreenModel.LoggedInUser is Demo.Service.DemoStudent ||
                loginScreenModel.LoggedInUser is Guest.Service.GuestUser ||
                loginScreenModel.LoggedInUser.CustomData.BlockNews) {
                return PromiseUtil.Resolve();
            }

            var currentBundleVersion = localDataManager.GetBundleVersion(NEWS_BUNDLE_NAME);
            var lastSeenPopupVersion = loginScreenModel.LoggedInUser.CustomData.LastSeenPopupVersion;
            remoteNewsVersion = localDataManager.GetRemoteServerBundleVersion(NEWS_BUNDLE_NAME);

            // Example: last seen 3 and remote 3 shows nothing. Last seen 2 and remote 3 shows the
            // popup directly if the local bundle is at version 3, and downloads the bundle first
            // if the local bundle is at version 2.
            if (lastSeenPopupVersion >= remoteNewsVersion) {
                return PromiseUtil.Resolve();
            }

            if (currentBundleVersion >= remoteNewsVersion) {
                return ShowNews();
            }

            var newsBundleList = new List<string> {NEWS_BUNDLE_NAME};
            return bundleLoader.DownloadBundles(newsBundleList).Then(ShowNews);
        }

        private IPromise ShowNews() {
            // The version is recorded and the user update is sent before the popup loads. The
            // update runs without being awaited, and a failure is only logged.
            loginScreenModel.LoggedInUser.CustomData.LastSeenPopupVersion = remoteNewsVersion;

            loginManager.UpdateUser(loginScreenModel.LoggedInUser).Catch(ex => { Debug.LogException(ex); });

            return Load();
        }

        private IPromise Load() {
            // Kept in a field so OnNewsClosed can resolve it later. A load error rejects it
            // instead.
            showNewsPromise = new Promise();
            assetLoader.Load<GameObject>(NEWS_BUNDLE_NAME, NEWS_PREFAB_NAME).Then(
                loadedObject => {
                    gameObject = diContainer.InstantiatePrefab(loadedObject);
                    gameObject.SetActive(true);
                    // The prefab must carry a SingleUseUIWindow, because its WindowClosed event is
                    // what settles the promise.
                    window = gameObject.GetComponent<SingleUseUIWindow>();
                    window.WindowClosed += OnNewsClosed;
                    uiManager.ShowWindow(window, true, false);
                }).Catch(ex => {
                Debug.LogException(ex);
                showNewsPromise.Reject(ex);
            });
            return showNewsPromise;
        }

        /// <summary>
        /// Settles the flow's promise and detaches from the window.
        /// </summary>
        private void OnNewsClosed(object sender, EventArgs e) {
            showNewsPromise.Resolve();
            window.WindowClosed -= OnNewsClosed;
        }
    }
}
