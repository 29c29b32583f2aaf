/*
 * Runs the display-name step of student sign-up. Show seeds the text field from CreateAccountModel
 * and sets the confirm button from the current length; handlers are then attached once the base
 * Show resolves and are detached in Hide. Each text change re-evaluates the button. Confirm
 * validates again and shows a localized popup on failure; on success it stores the name and moves
 * the popup to the username step.
 */
using System;
using I2.Loc;
using UI;
using UI.UIElements.Popup;
using RSG;
using UnityEngine;
using Zenject;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class CreateStudentDisplayNameController : BaseLoginController<CreateStudentDisplayNameView, BaseLoginView.Factory<CreateStudentDisplayNameView>>,
        IPopupContentController
    {
        /// <summary>
        /// A name must be longer than this value, both for enabling the button and for validation:
        /// a length of 4 fails and 5 passes.
        /// </summary>
        private const int MIN_DISPLAY_NAME_LENGTH = 4;
        private readonly CreateAccountModel createAccountModel;
        private readonly LoginPopupModel popupModel;
        private readonly IUIManager uiManager;

        public CreateStudentDisplayNameController(BaseLoginView.Factory<CreateStudentDisplayNameView> viewFactory,
            LoginPopupModel popupModel,
            CreateAccountModel createAccountModel, IUIManager uiManager) : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.createAccountModel = createAccountModel;
            this.uiManager = uiManager;
        }

        public override IPromise Show()
        {
            if (view != null)
            {
                view.DisplayName = createAccountModel.DisplayName;
                // With a stored name of five or more characters the button starts enabled; with
                // four or fewer it starts disabled.
                view.ConfirmBtnEnabled = view.DisplayName.Length > MIN_DISPLAY_NAME_LENGTH;
            }

            return base.Show().Then(() =>
            {
                view.ConfirmClick += OnConfirmClick;
                view.GoBackClick += OnGoBackClick;
                view.TextFieldChanged += OnTextFieldChanged;
            });
        }

        public override IPromise Hide()
        {
            view.ConfirmClick -= OnConfirmClick;
            view.GoBackClick -= OnGoBackClick;
            view.TextFieldChanged -= OnTextFieldChanged;
            return base.Hide();
        }

        private void OnGoBackClick(object sender, EventArgs e)
        {
            popupModel.GoBack();
        }

        private void OnConfirmClick(object sender, string e)
        {
            // Validates with popups turned on, so a failing name shows a message and leaves the
            // model and the popup state unchanged.
            if (!ValidateName(true))
            {
                return;
            }
            createAccountModel.DisplayName = view.DisplayName;
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_Username;
        }

        private void OnTextFieldChanged(object sender, EventArgs e)
        {
            view.ConfirmBtnEnabled = view.DisplayName.Length > MIN_DISPLAY_NAME_LENGTH;
        }

        /// <summary>
        /// Length is checked before whitespace: five spaces pass the length test, then fail
        /// IsNullOrWhiteSpace and get the alphanumeric message. With showError false the method
        /// only returns the result.
        /// </summary>
        private bool ValidateName(bool showError)
        {
            if (view.DisplayName.Length <= MIN_DISPLAY_NAME_LENGTH)
            {
                if (showError)
                {
                    uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("formError_displayname_length"), BearPopUp.BearType.OldAnimated);
                }
                return false;
            }

            if (string.IsNullOrWhiteSpace(view.DisplayName))
            {
                if (showError)
                {
                    uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("formError_displayname_alphanumeric"), BearPopUp.BearType.OldAnimated);
                }
                return false;
            }
            return true;
        }
    }
}
