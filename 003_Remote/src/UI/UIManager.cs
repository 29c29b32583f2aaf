/*
 * Central window stack for the UI. Windows are either unique, with only one current at a time, or
 * additive, kept in a list alongside it. Chained unique windows also go on a stack, so hiding the
 * top one brings back the one below. While windows are open, a single input-blocking shield stays
 * up until neither a unique nor an additive window remains. Popup helpers create windows from
 * injected factories, show them through ShowWindow and wrap their buttons in promises that resolve
 * on confirm or reject with UserDenyException on deny.
 */
using System;
using System.Collections.Generic;
using Database.Rules;
using Events;
using LoginScreen.LoginFlow;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using UI.Behaviors;
using UI.BlockUI;
using UI.UIElements.Popup;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI
{
    public class UIManager : IUIManager
    {
        private readonly BigBearPopup.Factory bigBearPopUpFactory;

        private readonly LoginPopup.Factory loginPopupFactory;
        private readonly OkPopup.Factory okPopupFactory;
        private readonly CongratulationBearPopup.Factory simpleBearPopUpFactory;

        private readonly SmallBearPopUp.Factory smallBearPopUpFactory;
        private readonly TwoButtonAlertPopup.Factory twoBtnAlertPopupFactory;

        private readonly TwoTextButtonPopup.Factory twoTxtBtnPopupFactory;

        private readonly TextButtonPopup.Factory txtBtnPopupFactory;
        private readonly UiShield.Factory uiShieldFactory;
        private readonly YesNoPopup.Factory yesNoPopupFactory;

        /// <summary>
        /// Non-unique windows that have been shown and not yet hidden; they are matched by instance
        /// ID when hiding.
        /// </summary>
        private readonly List<BaseUIWindow> additiveWindowList = new List<BaseUIWindow>();
        /// <summary>
        /// Stack of chained unique windows with the newest last; HideUniqueWindow pops it to
        /// restore the previous one.
        /// </summary>
        private readonly List<BaseUIWindow> chainedWindowList = new List<BaseUIWindow>();

        private BaseUIWindow currentUniqueWindow;

        /// <summary>
        /// The pending login flow, shared by repeated ShowLoginPopup calls until it resolves.
        /// </summary>
        private IPromise loginPromise;

        private SmallBearPopUp smallBearPopUp;
        /// <summary>
        /// The single shield instance; null means no shield is shown.
        /// </summary>
        private UiShield uiShield;


        public UIManager(OkPopup.Factory okPopupFactory, YesNoPopup.Factory yesNoPopupFactory,
            UiShield.Factory uiShieldFactory, TextButtonPopup.Factory txtBtnPopupFactory,
            TwoTextButtonPopup.Factory twoTxtBtnPopupFactory, LoginPopup.Factory loginPopupFactory,
            SmallBearPopUp.Factory smallBearPopUpFactory, BigBearPopup.Factory bigBearPopUpFactory,
            CongratulationBearPopup.Factory simpleBearPopUpFactory,
            [InjectOptional] TwoButtonAlertPopup.Factory twoBtnAlertPopupFactory)
        {
            this.okPopupFactory = okPopupFactory;
            this.yesNoPopupFactory = yesNoPopupFactory;
            this.uiShieldFactory = uiShieldFactory;
            this.txtBtnPopupFactory = txtBtnPopupFactory;
            this.twoTxtBtnPopupFactory = twoTxtBtnPopupFactory;
            this.loginPopupFactory = loginPopupFactory;
            this.smallBearPopUpFactory = smallBearPopUpFactory;
            this.bigBearPopUpFactory = bigBearPopUpFactory;
            this.simpleBearPopUpFactory = simpleBearPopUpFactory;
            this.twoBtnAlertPopupFactory = twoBtnAlertPopupFactory;
        }

        /// <summary>
        /// Only the unique window counts; open additive windows alone still give false.
        /// </summary>
        public bool IsWindowOpen => currentUniqueWindow != null;

        public event EventHandler<EventArgs<BaseUIWindow>> WindowHiddenEvent;
        public event EventHandler<EventArgs<BaseUIWindow>> WindowShowedEvent;
        public event EventHandler AllUniqueWindowsClosedEvent;
        public event EventHandler UiShieldShownEvent;
        public event EventHandler UiShieldHiddenEvent;

        // ReSharper disable once FlagArgument
        public void ShowWindow(BaseUIWindow window, bool isBlockingUi = true, bool transparent = false)
        {
            // Non-disruptive windows skip all bookkeeping: they get no list entry, no shield and
            // no shown event.
            if (window.IsNonDesruptive)
            {
                ShowWindowImplementation(window);
                return;
            }

            if (window.IsUnique)
            {
                if (currentUniqueWindow == window)
                {
                    // A no-op, so the shield and the shown event are not repeated for the current
                    // window.
                    return;
                }

                if (window.IsChained)
                {
                    chainedWindowList.Add(window);
                }

                if (currentUniqueWindow != null)
                {
                    // A chained predecessor is only deactivated, keeping its place on the chain
                    // stack so HideUniqueWindow can show it again; any other predecessor is hidden
                    // through HideWindow.
                    if (currentUniqueWindow.IsChained)
                    {
                        currentUniqueWindow.gameObject.SetActive(false);
                    }
                    else
                    {
                        HideWindow(currentUniqueWindow);
                    }
                }

                currentUniqueWindow = window;
            }
            else
            {
                additiveWindowList.Add(window);
            }

            if (isBlockingUi)
            {
                // Creates the shield, or if one already exists, only re-sorts it for this window's
                // HideEverything.
                CreateUiShield(window.HideEverything, transparent);
            }

            // Listeners get the shown event before the window's own Show call runs.
            if (window.IsDispatchingEvents)
            {
                WindowShowedEvent?.Invoke(this, new EventArgs<BaseUIWindow>(window));
            }

            ShowWindowImplementation(window);
        }

        public BaseUIWindow HideWindow()
        {
            // Returns the window it hid; with no unique window it returns null after possibly
            // removing the shield.
            if (currentUniqueWindow != null)
            {
                var hiddenWindow = currentUniqueWindow;
                HideWindow(hiddenWindow);
                return hiddenWindow;
            }

            CheckIfWindowsRemaining();
            return null;
        }

        public void HideWindow(BaseUIWindow window)
        {
            // The hidden event fires before the checks below, even for a unique window that is not
            // current and is therefore left alone.
            if (window.IsDispatchingEvents)
            {
                WindowHiddenEvent?.Invoke(this, new EventArgs<BaseUIWindow>(window));
            }

            if (window.IsUnique)
            {
                if (currentUniqueWindow != window)
                {
                    return;
                }

                HideUniqueWindow(window);
                CheckIfWindowsRemaining();
            }
            else
            {
                // Additive windows are matched by Unity instance ID and removed from the list as
                // they are hidden.
                var windowID = window.GetInstanceID();
                for (var i = 0; i < additiveWindowList.Count; i++)
                {
                    if (additiveWindowList[i].GetInstanceID() == windowID)
                    {
                        additiveWindowList[i].Hide(this);
                        additiveWindowList.RemoveAt(i);
                    }
                }

                // Removes the shield if this was the last open window.
                CheckIfWindowsRemaining();
            }
        }

        /// <summary>
        /// Hides every window directly, without hidden events, and also clears the chain stack.
        /// </summary>
        public void HideAllWindow()
        {
            if (currentUniqueWindow != null)
            {
                currentUniqueWindow.Hide(this);
                currentUniqueWindow = null;
            }

            foreach (var window in additiveWindowList)
            {
                window.Hide(this);
            }

            additiveWindowList.Clear();
            chainedWindowList.Clear();

            // Called unconditionally, so AllUniqueWindowsClosedEvent fires even when nothing was
            // open.
            NoWindowsLeft();
        }

        public IPromise
            ShowTwoTxtBtnPopup(string text, string confirmLabel, string denyLabel,
                BearPopUp.BearType bearType = BearPopUp.BearType.None)
        {
            var popup = twoTxtBtnPopupFactory.Create(text, confirmLabel, denyLabel);
            return CreateTwoChoicePromise(popup);
        }

        public IPromise ShowAlertPopup(string contentTxt, string confirmLabelTxt, string denyLabelTxt, string titleTxt)
        {
            var popup = twoBtnAlertPopupFactory.Create(contentTxt, confirmLabelTxt, denyLabelTxt, titleTxt);
            return CreateTwoChoicePromise(popup);
        }

        public IPromise ShowYesNoPopup(string text, BearPopUp.BearType bearType = BearPopUp.BearType.None,
            bool onTopOfUI = false)
        {
            var yesNoPopUp = yesNoPopupFactory.Create(text);
            // Setting onTopOfUI to true makes the popup additive, so it stacks over the current
            // unique window instead of replacing it.
            yesNoPopUp.IsUnique = !onTopOfUI;
            yesNoPopUp.IsChained = onTopOfUI;
            return CreateTwoChoicePromise(yesNoPopUp);
        }

        public IPromise ShowOkPopup(string text, BearPopUp.BearType bearType = BearPopUp.BearType.None,
            bool onTopOfUI = false)
        {
            var popup = okPopupFactory.Create(text);
            popup.IsUnique = !onTopOfUI;
            popup.IsChained = onTopOfUI;
            return CreateBasePopupPromise(popup);
        }

        public IPromise ShowTextBtnPopup(string text, string btnLabel,
            BearPopUp.BearType bearType = BearPopUp.BearType.None)
        {
            var popup = txtBtnPopupFactory.Create(text, btnLabel);
            return CreateBasePopupPromise(popup);
        }

        public IPromise ShowLoginPopup()
        {
            // A login already in progress is returned as is, so repeated calls share one flow
            // instead of creating another popup.
            if (loginPromise != null)
            {
                return loginPromise;
            }

            try
            {
                var popup = loginPopupFactory.Create();
                // Clearing the field on resolve lets the next call start a fresh login flow.
                loginPromise = popup.StartLoginFlow(true).Then(() => { loginPromise = null; });
                return loginPromise;
            }
            catch (Exception e)
            {
                // A failure while creating the popup or starting the flow becomes a rejected
                // promise instead of an exception.
                return Promise.Rejected(e);
            }
        }

        public void ShowSmallBearPopUp(string text, BearPopUp.BearType bearType = BearPopUp.BearType.None)
        {
            // Only one small bear popup is tracked: the previous one is hidden and its
            // FinishedEvent handler detached before the new one replaces it.
            if (smallBearPopUp != null)
            {
                smallBearPopUp.Hide(this);
                ClearSmallBearPopup();
            }

            // Create and show new popup
            smallBearPopUp = smallBearPopUpFactory.Create(text, bearType);
            smallBearPopUp.FinishedEvent += OnSmallBearPopupFinished;
            // Passed isBlockingUi false, so it never creates a shield of its own.
            ShowWindow(smallBearPopUp, false);
        }

        public void ShowBigBearPopUp(string text, BearPopUp.BearType bearType = BearPopUp.BearType.Old)
        {
            var popup = bigBearPopUpFactory.Create(text, bearType);
            // Like the small bear popup, it is shown without creating a shield.
            ShowWindow(popup, false);
        }

        public IPromise ShowCongratsBearPopUp(string text)
        {
            var popup = simpleBearPopUpFactory.Create(text);
            return CreateBasePopupPromise(popup);
        }

        public IPromise ShowErrorMessage(string message, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            var closeLabel = I2.Loc.LocalizationManager.GetTranslation("Close");
            // Button label priority is Close, then Quit, then Logout; with none of these flags the
            // label stays Close.
            if (buttons.HasFlag(WebExceptionButtons.Close))
            {
                closeLabel = I2.Loc.LocalizationManager.GetTranslation("Close");
            }
            else if (buttons.HasFlag(WebExceptionButtons.Quit))
            {
                closeLabel = I2.Loc.LocalizationManager.GetTranslation("Quitter");
            }
            else if (buttons.HasFlag(WebExceptionButtons.Logout))
            {
                closeLabel = I2.Loc.LocalizationManager.GetTranslation("Logout");
            }

            // Retry adds a second button: e.g. Retry|Quit gives a popup whose confirm is the retry
            // label and whose deny is the quit label, so retrying resolves and quitting rejects.
            if (buttons.HasFlag(WebExceptionButtons.Retry))
            {
                var reTryLabel = I2.Loc.LocalizationManager.GetTranslation("Reessayer");
                return ShowTwoTxtBtnPopup(message, reTryLabel, closeLabel);
            }

            return ShowTextBtnPopup(message, closeLabel);
        }

        public IPromise CreateTwoChoicePromise(TwoChoicePopupWindow popup)
        {
            var promise = new Promise();
            // The popup is shown before the handlers are attached; each handler detaches itself,
            // hides the popup and then settles the promise.
            ShowWindow(popup);
            popup.ConfirmEvent += onConfirm;
            popup.DenyEvent += onDeny;
            return promise;

            void onConfirm(object sender, EventArgs args)
            {
                popup.ConfirmEvent -= onConfirm;
                HideWindow(popup);
                promise.Resolve();
            }

            void onDeny(object sender, EventArgs args)
            {
                popup.DenyEvent -= onDeny;
                HideWindow(popup);
                // Rejecting with UserDenyException lets callers tell a deliberate deny apart from
                // other failures in their catch handler.
                promise.Reject(new UserDenyException());
            }
        }

        private void OnSmallBearPopupFinished(object sender, EventArgs e)
        {
            ClearSmallBearPopup();
        }

        private void ClearSmallBearPopup()
        {
            // Detaching before dropping the reference keeps the old popup from calling back into
            // this manager.
            smallBearPopUp.FinishedEvent -= OnSmallBearPopupFinished;
            smallBearPopUp = null;
        }

        private void ShowWindowImplementation(BaseUIWindow window)
        {
            var windowCanvas = window.GetComponent<Canvas>();
            if (windowCanvas != null)
            {
                // Windows are lifted to a sorting order of at least 2, e.g. 0 becomes 2 while 5
                // stays 5.
                if (windowCanvas.sortingOrder < 2)
                {
                    windowCanvas.sortingOrder = 2;
                }
            }

            window.Show(this);
        }

        protected void CreateUiShield(bool hideEverything, bool transparent)
        {
            if (uiShield == null)
            {
                // The shown event fires only when the shield is first created, not for later
                // windows.
                UiShieldShownEvent?.Invoke(this, EventArgs.Empty);
                uiShield = uiShieldFactory.Create(hideEverything);
            }
            else
            {
                uiShield.SetSortingOrder(hideEverything);
            }
        }

        private void HideUniqueWindow(BaseUIWindow window)
        {
            // Cleared first, so the unique slot stays empty unless a chained predecessor takes it
            // below.
            currentUniqueWindow = null;
            if (window == null)
            {
                return;
            }

            BaseUIWindow nextWindow = null;
            if (chainedWindowList.Count > 1) // We use [Count -2] because [Count -1] is this window
            {
                // For example, with chain [A, B] and B being hidden, A is picked, B is popped and
                // hidden, then A is shown again and becomes current if it is unique.
                nextWindow = chainedWindowList[chainedWindowList.Count - 2];
            }

            if (chainedWindowList.Count > 0)
            {
                chainedWindowList.RemoveAt(chainedWindowList.Count - 1);
            }

            window.Hide(this);

            if (nextWindow == null)
            {
                return;
            }

            nextWindow.Show(this);
            if (nextWindow.IsUnique)
            {
                currentUniqueWindow = nextWindow;
            }
        }

        private void CheckIfWindowsRemaining()
        {
            // Both unique and additive windows must be gone before the shield is removed.
            if (additiveWindowList.Count == 0 && currentUniqueWindow == null)
            {
                NoWindowsLeft();
            }
        }

        private void NoWindowsLeft()
        {
            if (uiShield != null)
            {
                // Listeners are told the shield is going away before it is hidden.
                UiShieldHiddenEvent?.Invoke(this, EventArgs.Empty);
                uiShield.Hide();
                uiShield = null;
            }

            // Fires even if no shield existed, e.g. from HideAllWindow with nothing open.
            AllUniqueWindowsClosedEvent?.Invoke(this, EventArgs.Empty);
        }

        private IPromise CreateBasePopupPromise(BaseSinglePopupWindow popup)
        {
            // Same as CreateTwoChoicePromise but with only a confirm button, so this promise can
            // only resolve.
            var promise = new Promise();
            ShowWindow(popup);
            popup.ConfirmEvent += onConfirm;
            return promise;

            void onConfirm(object sender, EventArgs args)
            {
                popup.ConfirmEvent -= onConfirm;
                HideWindow(popup);
                promise.Resolve();
            }
        }
    }
}
