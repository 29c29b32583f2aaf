/*
 * Drives the portfolio screen. On the first Show it fetches the portfolio into the shared
 * PortfolioModel and only then creates the view, whose construction reads that model. Later Shows
 * reactivate the existing view. While shown, it listens for the open-challenge and remove signals
 * fired by the blocks. Hide, Dispose and CantShow drop those subscriptions. A removal asks for
 * confirmation, sends the request, and on success updates both the model and the view.
 */
using System;
using System.Collections.Generic;
using Events;
using I2.Loc;
using MainMenu.Commands;
using MainMenu.Controllers;
using MainMenu.Signals;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using SceneChange;
using UI;
using UI.Navigation;
using UI.UIElements.Popup;
using UnityEngine;
using Users;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.Portfolio
{
    public class PortfolioController : BaseScreenController, IMainMenuElement, IAsyncNavElement, IDisposable
    {
        /// <summary>
        /// This is returned as DeepLinkTag and passed along when changing to the play-mode scene.
        /// </summary>
        public const string PORTFOLIO_LINK = "Portfolio";

        private readonly TwoButtonAlertPopup.Factory alertFactory;

        private readonly ClearNavCacheCommand clearCacheCommand;

        private readonly IGetPortfolioOperation getPortfolioOperation;

        private readonly PortfolioModel model;

        private readonly IRemoveFromPortfolioOperation removeFromPortfolioOperation;
        private readonly SceneChangeManager sceneChangeManager;
        private readonly SignalBus signalBus;
        private readonly IUIManager uiManager;
        private readonly IUser user;
        private readonly PortfolioView.Factory viewFactory;

        private IList<ChallengeCombo> challengeCombos;
        private PortfolioView view;

        public PortfolioController(PortfolioModel model, PortfolioView.Factory viewFactory,
            ClearNavCacheCommand clearCacheCommand,
            IGetPortfolioOperation getPortfolioOperation, IRemoveFromPortfolioOperation removeFromPortfolioOperation,
            SignalBus signalBus, SceneChangeManager sceneChangeManager, IUIManager uiManager, IUser user)
        {
            this.model = model;
            this.viewFactory = viewFactory;
            this.clearCacheCommand = clearCacheCommand;
            this.getPortfolioOperation = getPortfolioOperation;
            this.removeFromPortfolioOperation = removeFromPortfolioOperation;
            this.signalBus = signalBus;
            this.sceneChangeManager = sceneChangeManager;
            this.uiManager = uiManager;
            this.user = user;
        }

        /// <summary>
        /// TryUnsubscribe does not fail when the handler is not currently subscribed, so Dispose
        /// works whether or not the screen is shown.
        /// </summary>
        public void Dispose()
        {
            signalBus.TryUnsubscribe<OpenPlayModeSignal>(OpenChallenge);
            signalBus.TryUnsubscribe<RemoveFromPortfolioSignal>(RemoveFromPortfolio);
        }

        public void Hide()
        {
            signalBus.TryUnsubscribe<OpenPlayModeSignal>(OpenChallenge);
            signalBus.TryUnsubscribe<RemoveFromPortfolioSignal>(RemoveFromPortfolio);

            // The view is still null if Hide comes before InitView has finished, or after InitView
            // has failed.
            if (view != null)
            {
                view.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            signalBus.Subscribe<OpenPlayModeSignal>(OpenChallenge);
            signalBus.Subscribe<RemoveFromPortfolioSignal>(RemoveFromPortfolio);

            // On the first path Shown is deferred until InitView has the data and the view. On
            // later calls the existing view is reactivated and Shown is called at once.
            if (view == null)
            {
                InitView();
            }
            else
            {
                view.gameObject.SetActive(true);
                Shown();
            }
        }

        public void InitView()
        {
            // The fetch must finish before viewFactory.Create, because PortfolioView.Construct
            // reads model.ChallengesCombos.Count immediately.
            GetPortfolio()
                .Then(() =>
                {
                    view = viewFactory.Create();
                    Shown();
                })
                .Catch(ex =>
                {
                    // HTTP 501 (Not Implemented) shows a work-in-progress popup and calls CantShow
                    // only after that popup's promise resolves. Any other error is logged and
                    // calls CantShow at once. In both cases view stays null, so the next Show
                    // retries InitView.
                    if (ex is WebRequestException webRequestEx && (int)webRequestEx.StatusCode == 501)
                    {
                        uiManager.ShowOkPopup(LocalizationManager.GetTranslation("portfolio_WorkInProgressMessage"),
                                BearPopUp.BearType.Builder)
                            .Then(CantShow);
                    }
                    else
                    {
                        Debug.LogException(ex);
                        CantShow();
                    }
                });
        }

        public override void ClearCache()
        {
            // The current view is handed to the command as it is, which may still be null.
            clearCacheCommand.Setup(this, view);
            clearCacheCommand.Execute();
        }

        public MainMenuSections MenuSection => MainMenuSections.Portfolio;

        public string DeepLinkTag => PORTFOLIO_LINK;

        /// <summary>
        /// The portfolio takes no parameters from the link, so this does nothing.
        /// </summary>
        public void ProcessDeepLink(string link)
        {
        }

        public bool IsViewActive()
        {
            return view != null && view.gameObject.activeSelf;
        }

        /// <summary>
        /// This removes the subscriptions made in Show before the base class handles the failure.
        /// </summary>
        protected override void CantShow()
        {
            signalBus.TryUnsubscribe<OpenPlayModeSignal>(OpenChallenge);
            signalBus.TryUnsubscribe<RemoveFromPortfolioSignal>(RemoveFromPortfolio);
            base.CantShow();
        }

        private void OpenChallenge(OpenPlayModeSignal obj)
        {
            // The selected combo and this screen's tag go to the scene change.
            sceneChangeManager.ChangeScene(GameScene.PlayMode, obj.Combo, DeepLinkTag);
        }

        private void RemoveFromPortfolio(RemoveFromPortfolioSignal obj)
        {
            // Students and other users get different confirmation texts.
            string contentString = user is IStudent ?
                    "portfolio_delete_alert_content_student" :
                    "portfolio_delete_alert_content_teacher";

            // The removal request runs only inside Then, so only when the alert's promise
            // resolves.
            uiManager.ShowAlertPopup(
                    LocalizationManager.GetTranslation(contentString),
                    LocalizationManager.GetTranslation("portfolio_delete_btn"),
                    LocalizationManager.GetTranslation("cancel"),
                    LocalizationManager.GetTranslation("portfolio_delete_alert_title"))
                .Then(() =>
                {
                    // The shared operation's ID must be set before each Send.
                    removeFromPortfolioOperation.UserChallengeID = obj.Combo.UserChallenge.ID;
                    removeFromPortfolioOperation.Send()
                        .Then(userChallengeEntity =>
                        {
                            // The model and view change only after the server succeeds.
                            // List.Remove uses the combo's equality, while RemoveBlock matches by
                            // UserChallenge.ID. On failure the error is logged and the block
                            // stays.
                            model.ChallengesCombos.Remove(obj.Combo);
                            view.RemoveBlock(obj.Combo);
                        })
                        .Catch(Debug.LogException);
                });
        }

        /// <summary>
        /// The fetched list replaces the model's list. The returned non-generic promise lets
        /// InitView chain view creation after it.
        /// </summary>
        private RSG.IPromise GetPortfolio()
        {
            return getPortfolioOperation.Send()
                .Then(challenges =>
                {
                    model.ChallengesCombos = challenges;
                });
        }
    }
}
