/*
 * Processes deep links across scene changes. A link from the deep-link manager is parsed into a
 * static DeepLink that outlives each handler instance. If web services are not yet initialized,
 * processing waits for them. Processing chains a login step and then a scene step as promises of
 * bool, where false stops the rest of the chain. Each step clears the fields it handled, and a
 * handler created later resumes the remaining work from its constructor. The UI stays blocked
 * while processing runs, and a failure discards the link and shows a localized error.
 */
using System;
using System.IO;
using FenriRio.UniversalDeepLinking;
using JetBrains.Annotations;
using LoginScreen;
using LoginScreen.Command;
using MainMenu.Commands;
using Remote;
using RSG;
using SceneChange;
using UI;
using UI.BlockUI;
using UnityEngine;
using Users.Interfaces;
using Utils;
using Zenject;

namespace App {
    public class DeepLinkHandler : IDisposable {
        public const string URI_SCHEME = "constellation";
        /// <summary>
        /// Static so that a link partly processed before a scene change survives this handler's
        /// disposal and is picked up by the next instance.
        /// </summary>
        private static DeepLink deeplink;
        
        private readonly DeeplinkLoginCommand deeplinkLoginCommand;
        private readonly Database.Rules.Command.GetChallengeComboCommand.Factory getChallengeComboFactory;
        private readonly ILoginManager loginManager;
        private readonly LoginScreenModel loginScreenModel;
        private readonly MainMenuDeepLinkCommand mainMenuDeepLinkCommand;
        private readonly IPlayer player;
        private readonly SceneChangeManager sceneChangeManager;
        private readonly StillLoaderManager stillLoaderManager;
        private readonly IUIManager uiManager;
        private readonly Remote.WebServices.WebServiceInitializer webServiceInitializer;

        /// <summary>
        /// The optional dependencies may be missing from the container. Only player is
        /// null-checked; the commands and factory are used directly by the steps that need them.
        /// </summary>
        public DeepLinkHandler(SceneChangeManager sceneChangeManager,
                               ILoginManager loginManager,
                               StillLoaderManager stillLoaderManager,
                               IUIManager uiManager,
                               Remote.WebServices.WebServiceInitializer webServiceInitializer,
                               [InjectOptional] DeeplinkLoginCommand deeplinkLoginCommand,
                               [InjectOptional] IPlayer player,
                               [InjectOptional] LoginScreenModel loginScreenModel,
                               [InjectOptional] Database.Rules.Command.GetChallengeComboCommand.Factory getChallengeComboFactory,
                               [InjectOptional] MainMenuDeepLinkCommand mainMenuDeepLinkCommand) {
            this.sceneChangeManager = sceneChangeManager;
            this.loginManager = loginManager;
            this.uiManager = uiManager;
            this.webServiceInitializer = webServiceInitializer;
            this.deeplinkLoginCommand = deeplinkLoginCommand;
            this.loginScreenModel = loginScreenModel;
            this.getChallengeComboFactory = getChallengeComboFactory;
            this.stillLoaderManager = stillLoaderManager;
            this.player = player;
            this.mainMenuDeepLinkCommand = mainMenuDeepLinkCommand;

            // Points LinkProviderFactory.DeferredExePath at Constellation.Launcher.exe, located in
            // the parent folder of the data folder.
            LinkProviderFactory.DeferredExePath = Path.GetFullPath(Path.Combine(Application.dataPath, "..\\Constellation.Launcher.exe"));
            
            // Resumes a link that an earlier handler left with work remaining.
            if (deeplink != null) {
                ProcessLink();
            }

            // Dispose removes this subscription.
            DeepLinkManager.Instance.LinkActivated += OnLinkActivated;
        }

        public void Dispose() {
            DeepLinkManager.Instance.LinkActivated -= OnLinkActivated;
        }

        private void OnLinkActivated(LinkActivation link) {
            try {
                var factory = new DeepLink.Factory();
                // A new link replaces any pending one. Parse errors from the factory are caught
                // below.
                deeplink = factory.Create(link);

                // Processing is deferred until web services report that they are initialized.
                // OnInitialized then runs ProcessLink with the same error handling.
                if (!webServiceInitializer.Initialized) {
                    webServiceInitializer.OnInitialized += OnInitialized;
                    return;
                }

                ProcessLink();
            }
            catch (Exception e) {
                deeplink = null;
                uiManager.ShowErrorMessage(I2.Loc.LocalizationManager.GetTranslation("error_bad_deeplink"), WebExceptionButtons.Close);
                Debug.LogException(e);
            }
        }

        private void ProcessLink() {
            if (deeplink == null) {
                throw new NullReferenceException("Can't process a null deeplink");
            }

            // block UI until deeplink has been processed
            stillLoaderManager.BlockUi(false);

            // The chain starts from a resolved true, so each optional step can be appended the
            // same way. A step runs only if the previous one resolved true. For example, a fresh
            // login resolves false and leaves the scene step for a later ProcessLink call.
            IPromise<bool> chainedPromise = PromiseUtil.Resolve(true);
            if (!deeplink.HasConsumedLogin) {
                chainedPromise = chainedPromise.Then(continueProcessing =>
                    continueProcessing ? ProcessLogin() : PromiseUtil.Resolve(false)
                );
            }

            if (!deeplink.HasConsumedScene) {
                chainedPromise = chainedPromise.Then(continueProcessing =>
                    continueProcessing ? ProcessScene() : PromiseUtil.Resolve(false)
                );
            }

            chainedPromise
                .Catch(ex => {
                    deeplink = null;
                    uiManager.ShowErrorMessage(I2.Loc.LocalizationManager.GetTranslation("error_bad_deeplink"), WebExceptionButtons.Close);
                    Debug.LogException(ex);
                })
                .Finally(() => {
                    // unblock UI when done
                    stillLoaderManager.UnblockUi(false);
                    // Finally runs after success or failure. The static link is cleared only when
                    // fully consumed; otherwise it waits for the next handler's constructor.
                    if (deeplink?.HasConsumedLink == true) {
                        deeplink = null;
                    }
                })
                ;
        }

        private IPromise<bool> ProcessScene() {
            // ProcessLink only reaches this when Scene has a value. A value outside the three
            // handled scenes throws and is caught by the chain.
            switch (deeplink.Scene) {
                case GameScene.MainMenu:
                    return ProcessMainMenu();

                case GameScene.WorldEditor:
                    return ProcessWorldEditMode();

                case GameScene.PlayMode:
                    return ProcessPlayMode();
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private IPromise<bool> ProcessMainMenu() {
            // Outside the main menu, this requests the scene change and stops. Scene stays set, so
            // the handler in the main menu finishes the job.
            if (Scenes.CurrentScene != GameScene.MainMenu) {
                sceneChangeManager.ChangeScene(GameScene.MainMenu);
                return PromiseUtil.Resolve(false);
            }

            // Scene is cleared before the optional screen step, so a link without a screen is
            // still consumed.
            deeplink.Scene = null;
            if (deeplink.MainMenuScreen == null) {
                return PromiseUtil.Resolve(true);
            }
            
            mainMenuDeepLinkCommand.DeepLink = deeplink.MainMenuScreen;
            mainMenuDeepLinkCommand.Execute();
            deeplink.MainMenuScreen = null;

            return PromiseUtil.Resolve(true);
        }

        /// <summary>
        /// Fetches the challenge combo and clears the scene, then changes to play mode with the
        /// combo. It resolves false because the scene change ends this handler's part of the work.
        /// </summary>
        private IPromise<bool> ProcessPlayMode() {
            return ProcessUserChallenge()
                .Then(combo => {
                    deeplink.Scene = null;
                    sceneChangeManager.ChangeScene(GameScene.PlayMode, combo);
                    return false;
                })
                ;
        }

        /// <summary>
        /// Same flow as play mode, but the combo is passed to the world editor scene.
        /// </summary>
        private IPromise<bool> ProcessWorldEditMode() {
            return ProcessUserChallenge()
                .Then(combo => {
                    deeplink.Scene = null;
                    sceneChangeManager.ChangeScene(GameScene.WorldEditor, combo);
                    return false;
                })
                ;
        }

        private IPromise<bool> ProcessLogin() {
            // A different user is logged in, so it logs out and stops. The login fields stay set,
            // so a later ProcessLink with no player takes the login branch.
            if (player != null && player.ID != deeplink.UserID) {
                loginManager.Logout();
                return PromiseUtil.Resolve(false);
            }

            // No player, so it runs the login command with the link's code and redirect URI. The
            // login fields are cleared only after that succeeds, and it resolves false so the
            // scene step waits for a later call.
            if (player == null) {
                deeplinkLoginCommand.AuthCode = deeplink.AuthCode;
                deeplinkLoginCommand.RedirectURI = deeplink.RedirectURI;
                return deeplinkLoginCommand.Execute()
                    .Then(x => {
                        deeplink.UserID = null;
                        deeplink.RedirectURI = null;
                        deeplink.AuthCode = null;
                        loginScreenModel.IsAnimationPlayed = true;
                        return false;
                    });
            }

            // The link's user is already logged in, so it just clears the login fields and
            // continues to the scene step.
            deeplink.UserID = null;
            deeplink.RedirectURI = null;
            deeplink.AuthCode = null;
            return PromiseUtil.Resolve(true);
        }

        private IPromise<Remote.WebServices.Responses.MixedEntities.ChallengeCombo> ProcessUserChallenge() {
            // This exception is thrown inside a Then callback of the chain, so it surfaces as a
            // rejection and is handled by the chain's Catch.
            if (deeplink.UserChallengeID == null) {
                throw new ArgumentException($"For the 'play' and 'edit' scenes you must provide a userchallenge_id key in the url");
            }

            // The cast is valid after the null check. The ID is cleared only once the combo has
            // been fetched.
            return getChallengeComboFactory.Create((int) deeplink.UserChallengeID)
                .Execute()
                .Then(combo => {
                    deeplink.UserChallengeID = null;
                    return combo;
                });
        }

        /// <summary>
        /// Runs the deferred link once web services are ready, with the same error handling as
        /// OnLinkActivated.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e) {
            try {
                ProcessLink();
            }
            catch (Exception ex) {
                deeplink = null;
                uiManager.ShowErrorMessage(I2.Loc.LocalizationManager.GetTranslation("error_bad_deeplink"), WebExceptionButtons.Close);
                Debug.LogException(ex);
            }
        }
    }
}
