/*
 * Lets a manager change whether family mode needs a password. The view's slider picks the new
 * value, and Save stays enabled only while that value differs from the one stored when the step
 * opened. The save button leads to a login panel. A successful manager login writes and saves the
 * choice, shows the saved panel and, three seconds later, returns the popup to LoginStart. Hide
 * cancels that pending timer, logs out and resets the slider to the stored value.
 */
using System;
using I2.Loc;
using LoginScreen.Command;
using LoginScreen.LoginFlow.FamilyMode.Components;
using Remote;
using Remote.Family;
using RSG;
using UI;
using UI.BlockUI;
using UI.UIElements.Popup;
using Users.Interfaces;
using Utils.Timer;
using Zenject;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyParamController : BaseLoginController<FamilyParamView, BaseLoginView.Factory<FamilyParamView>>, IPopupContentController
    {
        /// <summary>
        /// Names the three panels of FamilyParamView; ShowScreen shows one of them at a time.
        /// </summary>
        public enum FamilyParamScreen
        {
            ParamScreen,
            LoginScreen,
            SavedScreen
        }
        
        private readonly FamilyModeController familyModeController;
        private readonly FamilyModeModel familyModeModel;
        private readonly LoginCommand loginCommand;
        private readonly LoginExceptionNotifier loginExceptionNotifier;
        private readonly ILoginManager loginManager;
        private readonly LoginPopupModel popupModel;
        private readonly LoginScreenModel screenModel;
        private readonly ITimer timer;
        private readonly IUIManager uiManager;
        /// <summary>
        /// Latest slider position; it stays false until the slider reports a change.
        /// </summary>
        private bool isPasswordRequired;
        /// <summary>
        /// Stored RequirePassword captured at Show; it is the baseline that decides whether Save is
        /// enabled.
        /// </summary>
        private bool isPasswordRequiredWhenOpened;
        /// <summary>
        /// Pending three-second redirect after a save, kept so that Hide can cancel it.
        /// </summary>
        private IPromise timerPromise;
        private readonly UIShieldManager uiShield;
        public FamilyParamController(BaseLoginView.Factory<FamilyParamView> viewFactory,
            LoginPopupModel popupModel,
            FamilyModeModel familyModeModel,
            LoginCommand loginCommand, LoginExceptionNotifier loginExceptionNotifier, ILoginManager loginManager,
            LoginScreenModel screenModel, IUIManager uiManager, ITimer timer, UIShieldManager uiShield)
            : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.familyModeModel = familyModeModel;
            this.loginCommand = loginCommand;
            this.loginExceptionNotifier = loginExceptionNotifier;
            this.loginManager = loginManager;
            this.screenModel = screenModel;
            this.uiManager = uiManager;
            this.timer = timer;
            this.uiShield = uiShield;
        }

        public override IPromise Show()
        {
            // The baseline is read before the view appears, so later slider changes compare
            // against the value stored when this step opened.
            this.isPasswordRequiredWhenOpened = this.familyModeModel.RequirePassword;

            // When a view is already present, all its panels are hidden before the base show, so
            // none is visible until ParamScreen is chosen below.
            if (this.view != null)
            {
                this.view.HideAllScreens();
            }

            return base.Show().Then(() =>
            {
                this.view.ShowScreen(FamilyParamScreen.ParamScreen);
                this.view.LoginSubmitEvent += OnLogin;
                this.view.SliderSwitched += OnSliderSwitched;
                this.view.SaveParamClickEvent += OnSaveParamClick;
                this.view.EnableSave(false);
            });
        }

        public override IPromise Hide()
        {
            // Cancelling stops the redirect to LoginStart from firing after this step has already
            // been hidden.
            if (this.timerPromise != null)
            {
                this.timer.Cancel(this.timerPromise);
            }

            loginManager.Logout();
            this.view.LoginSubmitEvent -= OnLogin;
            this.view.SliderSwitched -= OnSliderSwitched;
            this.view.SaveParamClickEvent -= OnSaveParamClick;

            // Moves the slider back to the stored value, so an unsaved position is not shown the
            // next time.
            view.RefreshButton();
            return base.Hide();
        }

        private void OnSaveParamClick(object sender, EventArgs e)
        {
            this.view.ShowScreen(FamilyParamScreen.LoginScreen);
        }

        private void OnLogin(object sender, LoginRequestData data)
        {
            uiShield.BlockUi();
            loginCommand.UserName = data.Username;
            loginCommand.Password = data.Password;
            loginCommand.Execute().Then((player =>
            {
                uiShield.UnblockUi();
                // Only an IManager may save; other accounts get the error popup and are logged
                // out, leaving the model unchanged.
                if (player is IManager) //it's a manager
                {
                    this.familyModeModel.RequirePassword = this.isPasswordRequired;
                    this.familyModeModel.Save();
                    this.view.ShowScreen(FamilyParamScreen.SavedScreen);
                    this.timerPromise = this.timer.WaitFor(3.0f).Then(() =>
                    {
                        this.popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
                    });
                }
                else
                {
                    uiManager.ShowBigBearPopUp(
                        LocalizationManager.GetTranslation("305_invalidFamilyModeConnectAccount"),
                        BearPopUp.BearType.Old);
                    loginManager.Logout();
                }
            })).Catch((ex =>
            {
                uiShield.UnblockUi();
                bool wasHandled = this.loginExceptionNotifier.NotifyUserOfLoginError(ex);
                if (!wasHandled)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }));
        }

        private void OnSliderSwitched(object sender, bool e)
        {
            // Save is enabled only when the slider differs from the opening value: if the step
            // opened with true, switching to false enables Save and switching back to true
            // disables it again.
            this.view.EnableSave(isPasswordRequiredWhenOpened != e);
            this.isPasswordRequired = e;
        }
    }
}
