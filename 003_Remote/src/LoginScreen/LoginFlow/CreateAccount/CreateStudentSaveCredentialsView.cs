/*
 * Shows the new username and password in hidden text fields so the student can note them before
 * confirming. The values come from the injected CreateAccountModel each time the view is enabled.
 * One button shows or hides both fields together, and done and back clicks are raised as events
 * for the controller.
 */
using System;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public sealed class CreateStudentSaveCredentialsView : BaseLoginView
    {
        [SerializeField] private Button doneBtn;
        [SerializeField] private Button showBtn;
        [SerializeField] private SecretTextField usernameHiddenField;
        [SerializeField] private SecretTextField passwordHiddenField;
        [SerializeField] private Button backBtn;

        private CreateAccountModel createAccountModel;

        [Inject]
        public void Construct(CreateAccountModel createAccountModel)
        {
            this.createAccountModel = createAccountModel;
        }

        public void Start()
        {
            passwordHiddenField.Shown = usernameHiddenField.Shown = false;
            showBtn.onClick.AddListener(OnShowClick);
            doneBtn.onClick.AddListener(OnConfirmClick);
            backBtn.onClick.AddListener(OnGoBackClick);
        }

        /// <summary>
        /// Refreshes the fields on every enable, so returning to this step after changing the
        /// password shows the new value. Construct must have run before this.
        /// </summary>
        public void OnEnable()
        {
            usernameHiddenField.SecretText = createAccountModel.Username;
            passwordHiddenField.SecretText = createAccountModel.Password;
        }

        public event EventHandler ConfirmClick;
        public event EventHandler GoBackClick;

        private void OnConfirmClick()
        {
            ConfirmClick?.Invoke(this, EventArgs.Empty);
        }

        private void OnShowClick()
        {
            // Both fields take the inverse of the password field's flag, so they stay in step even
            // if only one was changed elsewhere.
            passwordHiddenField.Shown = usernameHiddenField.Shown = !passwordHiddenField.Shown;
        }

        private void OnGoBackClick()
        {
            GoBackClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
