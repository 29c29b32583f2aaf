/*
 * Runs the password step of student sign-up. Show copies any password already in
 * CreateAccountModel into the view; handlers are attached after the base Show resolves and removed
 * in Hide. The generate button fills both fields with a password from IGeneratePasswordOperation.
 * Confirm applies its checks in order and, on success, stores the password and moves the popup to
 * the save-credentials step.
 */
using System;
using System.Text.RegularExpressions;
using I2.Loc;
using UI;
using UI.UIElements.Popup;
using Remote.WebServices.Operations;
using RSG;
using UnityEngine;
using Zenject;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class CreateStudentPasswordController : BaseLoginController<CreateStudentPasswordView, BaseLoginView.Factory<CreateStudentPasswordView>>,
        IPopupContentController
    {
        /// <summary>
        /// Passwords shorter than this value are rejected: four characters fail and five pass.
        /// </summary>
        private const int MIN_PASSWORD_LENGTH = 5;
        private readonly CreateAccountModel createAccountModel;
        private readonly IGeneratePasswordOperation generatePasswordOperation;
        private readonly LoginPopupModel popupModel;
        private readonly IUIManager uiManager;

        private bool isAvailable;
        private Promise<bool> validityCheckPromise;

        public CreateStudentPasswordController(BaseLoginView.Factory<CreateStudentPasswordView> viewFactory, LoginPopupModel popupModel, CreateAccountModel createAccountModel,
                                               IGeneratePasswordOperation generatePasswordOperation, IUIManager uiManager) : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.createAccountModel = createAccountModel;
            this.generatePasswordOperation = generatePasswordOperation;
            this.uiManager = uiManager;
        }

        public override IPromise Show()
        {
            if (view != null)
            {
                // The view's Password setter also fills the repeat field, so a returning user sees
                // two matching fields.
                view.Password = createAccountModel.Password;
            }
            return base.Show().Then(() =>
            {
                view.ConfirmClick += OnConfirmClick;
                view.GeneratePasswordClick += OnGeneratePasswordClick;
                view.GoBackClick += OnGoBackClick;
            });
        }

        public override IPromise Hide()
        {
            view.ConfirmClick -= OnConfirmClick;
            view.GeneratePasswordClick -= OnGeneratePasswordClick;
            view.GoBackClick -= OnGoBackClick;
            return base.Hide();
        }

        private void OnGoBackClick(object sender, EventArgs e)
        {
            popupModel.GoBack();
        }

        private void OnGeneratePasswordClick(object sender, EventArgs e)
        {
            // The generated value goes through the same setter and fills both fields. A failed
            // request is only logged, and the fields stay as they were.
            generatePasswordOperation.Send().Then(entity => view.Password = entity.password)
                .Catch(ex =>
                {
                    Debug.LogException(ex);
                });
        }

        private void OnConfirmClick(object sender, string e)
        {
            // The checks run in order and stop at the first failure, showing one popup: fields
            // differ, then too short, then contains whitespace.
            if (!view.PasswordsMatch)
            {
                uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("formError_password_verification"), BearPopUp.BearType.OldAnimated);
                return;
            }

            if (view.Password.Length < MIN_PASSWORD_LENGTH)
            {
                uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("formError_password_length"), BearPopUp.BearType.OldAnimated);
                return;
            }

            // Matches only strings with no whitespace character anywhere, so abc de fails while
            // abcde1 passes. An empty string would match, but the length check has already
            // excluded it.
            var rgx = new Regex("^[^\\s]*$");
            if (!rgx.IsMatch(view.Password))
            {
                uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("formError_password_alphanumeric"), BearPopUp.BearType.OldAnimated);
                return;
            }

            createAccountModel.Password = view.Password;
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_SaveCredentials;
        }
    }
}
