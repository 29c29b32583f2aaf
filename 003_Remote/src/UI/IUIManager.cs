/*
 * Central UI service contract. It shows and hides windows, optionally blocking input behind them,
 * and reports window, unique-window and shield changes through events. Most popup methods return
 * promises, and bear-type parameters default to None.
 */
using System;
using Events;
using RSG;
using UI.Behaviors;
using UI.UIElements.Popup;

namespace UI
{
    public interface IUIManager
    {
        bool IsWindowOpen { get; }

        event EventHandler<EventArgs<BaseUIWindow>> WindowHiddenEvent;
        event EventHandler<EventArgs<BaseUIWindow>> WindowShowedEvent;
        event EventHandler AllUniqueWindowsClosedEvent;
        event EventHandler UiShieldShownEvent;
        event EventHandler UiShieldHiddenEvent;

        void ShowWindow(BaseUIWindow window, bool isBlockingUi = true, bool transparent = false);
        /// <summary>
        /// This overload takes no window and returns the BaseUIWindow it hid.
        /// </summary>
        BaseUIWindow HideWindow();
        void HideWindow(BaseUIWindow window);
        void HideAllWindow();

        IPromise ShowTwoTxtBtnPopup(string text, string confirmLabel, string denyLabel,
            BearPopUp.BearType bearType = BearPopUp.BearType.None);
        IPromise ShowAlertPopup(string contentTxt, string confirmLabelTxt, string denyLabelTxt, string titleTxt);
        IPromise ShowYesNoPopup(string text, BearPopUp.BearType bearType = BearPopUp.BearType.None, bool onTopOfUI = false);
        IPromise ShowOkPopup(string text, BearPopUp.BearType bearType = BearPopUp.BearType.None, bool onTopOfUI = false);
        IPromise ShowTextBtnPopup(string text, string btnLabel, BearPopUp.BearType bearType = BearPopUp.BearType.None);
        IPromise ShowLoginPopup();
        void ShowSmallBearPopUp(string text, BearPopUp.BearType bearType = BearPopUp.BearType.None);
        void ShowBigBearPopUp(string text, BearPopUp.BearType bearType);
        IPromise ShowCongratsBearPopUp(string text);
        /// <summary>
        /// Buttons is a flags value, so several can be combined, for example Close | Retry.
        /// </summary>
        IPromise ShowErrorMessage(string message, WebExceptionButtons buttons = WebExceptionButtons.Close);
        IPromise CreateTwoChoicePromise(TwoChoicePopupWindow popup);
    }
}
