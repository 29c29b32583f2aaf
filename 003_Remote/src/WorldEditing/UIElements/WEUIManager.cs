/*
 * Wraps another IUIManager and forwards every window and popup call to it unchanged, adding
 * world-editing behaviour on top. It subscribes to the inner manager's window and shield events
 * and to the UI blocker dispatcher, and re-raises those events with itself as sender. It also
 * updates WEStateModel.IsCameraDraggable so the camera cannot be dragged while a window, shield or
 * blocker is active. It toggles a bother-free mode that raises start and stop events. Dispose
 * removes the subscriptions made in the constructor.
 */
using System;
using Events;
using RSG;
 using Constants;
using UI;
using UI.BlockUI;
using UI.Behaviors;
using UI.UIElements.Popup;
using static UI.UIElements.Popup.BearPopUp;
using Zenject;
using WorldEditing.Models;

namespace WorldEditing.UIElements
{
    public class WEUIManager : IUIManager, IDisposable
    {
        /// <summary>
        /// Delegated to the inner manager, so OnUIUnblocked sees the inner manager's window state.
        /// </summary>
        public bool IsWindowOpen {get { return uiManagerImplementation.IsWindowOpen; } }
        private readonly UIBlockerEventDispatcher eventDispatcher;
        private readonly WEStateModel stateModel;
        private readonly IUIManager uiManagerImplementation;
        /// <summary>
        /// Starts false, so the first ChangeBotherFreeMode call starts the mode.
        /// </summary>
        private bool isBotherFree;

        [Inject]
        public WEUIManager(IUIManager uiManagerImplementation, WEStateModel stateModel, UIBlockerEventDispatcher eventDispatcher)
        {
            this.stateModel = stateModel;
            this.uiManagerImplementation = uiManagerImplementation;

            // Every handler added here is removed in Dispose. Any new subscription needs a
            // matching removal there.
            this.uiManagerImplementation.AllUniqueWindowsClosedEvent += OnAllWindowsClosed;
            this.uiManagerImplementation.UiShieldShownEvent += OnUiShownEvent;
            this.uiManagerImplementation.UiShieldHiddenEvent += OnUiHiddenEvent;
            this.uiManagerImplementation.WindowShowedEvent += OnWindowShowed;
            this.uiManagerImplementation.WindowHiddenEvent += OnWindowHidden;

            this.eventDispatcher = eventDispatcher;
            this.eventDispatcher.UIBlockedEvent += OnUIBlocked;
            this.eventDispatcher.UIUnblockedEvent += OnUIUnblocked;
        }

        public void Dispose()
        {
            uiManagerImplementation.AllUniqueWindowsClosedEvent -= OnAllWindowsClosed;
            uiManagerImplementation.UiShieldShownEvent -= OnUiShownEvent;
            uiManagerImplementation.UiShieldHiddenEvent -= OnUiHiddenEvent;
            uiManagerImplementation.WindowShowedEvent -= OnWindowShowed;
            uiManagerImplementation.WindowHiddenEvent -= OnWindowHidden;

            eventDispatcher.UIBlockedEvent -= OnUIBlocked;
            eventDispatcher.UIUnblockedEvent -= OnUIUnblocked;
        }

        private void OnUIUnblocked(object sender, EventArgs e)
        {
            // Unblocking re-enables dragging only when no window is open; if a window is still
            // shown, dragging stays off.
            if (!IsWindowOpen)
            {
                stateModel.IsCameraDraggable = true;
            }
        }

        private void OnUIBlocked(object sender, EventArgs e)
        {
            stateModel.IsCameraDraggable = false;
        }

        public event EventHandler StopBotherFreeMode;
        public event EventHandler StartBotherFreeMode;

        #region Public Windows Methods
        public void ShowWindow(BaseUIWindow window, bool isBlockingUi = true, bool transparent = false)
        {
            uiManagerImplementation.ShowWindow(window, isBlockingUi, transparent);
        }

        public BaseUIWindow HideWindow()
        {
            return uiManagerImplementation.HideWindow();
        }

        public void HideWindow(BaseUIWindow window)
        {
            uiManagerImplementation.HideWindow(window);
        }

        public void HideAllWindow()
        {
            uiManagerImplementation.HideAllWindow();
        }
        #endregion

        #region Public Popups Methods
        /// <summary>
        /// Returns the inner manager's promise as is. The add buttons treat a UserDenyException
        /// rejection of it as a cancel.
        /// </summary>
        public IPromise ShowYesNoPopup(string text, BearType bearType = BearType.None, bool onTopOfUI = false)
        {
            return uiManagerImplementation.ShowYesNoPopup(text, bearType, onTopOfUI);
        }

        public IPromise ShowOkPopup(string text, BearType bearType = BearType.None, bool onTopOfUI = false)
        {
            return uiManagerImplementation.ShowOkPopup(text, bearType, onTopOfUI);
        }

        public IPromise ShowTextBtnPopup(string text, string label, BearType bearType = BearType.None)
        {
            return uiManagerImplementation.ShowTextBtnPopup(text, label, bearType);
        }

        public IPromise ShowTwoTxtBtnPopup(string text, string confirmLabel, string denyLabel, BearType bearType = BearType.None)
        {
            return uiManagerImplementation.ShowTwoTxtBtnPopup(text, confirmLabel, denyLabel, bearType);
        }

        public IPromise ShowLoginPopup()
        {
            return uiManagerImplementation.ShowLoginPopup();
        }

        public void ShowSmallBearPopUp(string text, BearType bearType = BearType.None)
        {
            uiManagerImplementation.ShowSmallBearPopUp(text, bearType);
        }

        public void ShowBigBearPopUp(string text, BearType bearType = BearType.None)
        {
            uiManagerImplementation.ShowBigBearPopUp(text, bearType);
        }

        public IPromise ShowCongratsBearPopUp(string text)
        {
            return uiManagerImplementation.ShowCongratsBearPopUp(text);
        }

        public IPromise ShowAlertPopup(string contentTxt, string confirmLabelTxt, string denyLabelTxt, string titleTxt)
        {
            return uiManagerImplementation.ShowAlertPopup(contentTxt, confirmLabelTxt, denyLabelTxt, titleTxt);
        }
        #endregion

        public IPromise ShowErrorMessage(string message, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            return uiManagerImplementation.ShowErrorMessage(message, buttons);
        }

        public IPromise CreateTwoChoicePromise(TwoChoicePopupWindow popup)
        {
            return uiManagerImplementation.CreateTwoChoicePromise(popup);
        }


        private void OnWindowHidden(object sender, EventArgs<BaseUIWindow> e)
        {
            // Hiding a window only re-raises the event. Dragging is re-enabled by the
            // shield-hidden or unblock handlers, not here.
            WindowHiddenEvent?.Invoke(this, e);
        }

        private void OnWindowShowed(object sender, EventArgs<BaseUIWindow> e)
        {
            WindowShowedEvent?.Invoke(this, e);
            // The event is raised before dragging is turned off, so listeners still see the
            // previous IsCameraDraggable value.
            stateModel.IsCameraDraggable = false;
        }

        private void OnUiShownEvent(object sender, EventArgs e)
        {
            UiShieldShownEvent?.Invoke(this, EventArgs.Empty);
            stateModel.IsCameraDraggable = false;
        }

        private void OnUiHiddenEvent(object sender, EventArgs e)
        {
            UiShieldHiddenEvent?.Invoke(this, EventArgs.Empty);
            // Shield hidden enables dragging unconditionally, unlike OnUIUnblocked, which checks
            // IsWindowOpen first.
            stateModel.IsCameraDraggable = true;
        }

        private void OnAllWindowsClosed(object sender, EventArgs e)
        {
            AllUniqueWindowsClosedEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs<UI.Behaviors.BaseUIWindow>> WindowShowedEvent;
        public event EventHandler<EventArgs<UI.Behaviors.BaseUIWindow>> WindowHiddenEvent;
        public event EventHandler AllUniqueWindowsClosedEvent;
        public event EventHandler UiShieldShownEvent;
        public event EventHandler UiShieldHiddenEvent;

        public void ChangeBotherFreeMode()
        {
            // Example: the first call raises StartBotherFreeMode and sets the flag; the second
            // hides all windows, raises StopBotherFreeMode and clears the flag.
            if (!isBotherFree)
            {
                StartBotherFreeMode?.Invoke(this, EventArgs.Empty);
                isBotherFree = true;
            }
            else
            {
                // HideAllWindow runs before StopBotherFreeMode is raised, so stop listeners are
                // called after the windows have been asked to close.
                HideAllWindow();
                StopBotherFreeMode?.Invoke(this, EventArgs.Empty);
                isBotherFree = false;
            }
        }
    }
}
