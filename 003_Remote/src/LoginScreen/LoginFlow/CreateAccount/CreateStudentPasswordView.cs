/*
 * Provides the password field, the repeat-password field, and the confirm, generate and back
 * buttons to its controller. Button clicks are turned into C# events wired in Start.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public sealed class CreateStudentPasswordView : BaseLoginView
    {
        [SerializeField] private TMP_InputField passwordField;
        [SerializeField] private TMP_InputField passwordRetryField;
        [SerializeField] private Button confirmBtn;
        [SerializeField] private Button generatePasswordButton;
        [SerializeField] private Button backButton;

        /// <summary>
        /// Uses plain ordinal string equality, so letter case and trailing spaces both count.
        /// </summary>
        public bool PasswordsMatch => passwordField.text == passwordRetryField.text;

        public string Password
        {
            get => passwordField.text;
            // Writes the same value to both fields, so a password set by code passes
            // PasswordsMatch until the user edits one of them.
            set
            {
                passwordField.text = value;
                passwordRetryField.text = value;
            }
        }

        public event EventHandler<string> ConfirmClick;
        public event EventHandler GeneratePasswordClick;
        public event EventHandler GoBackClick;

        public void Start()
        {
            confirmBtn.onClick.AddListener(OnConfirmClick);
            generatePasswordButton.onClick.AddListener(OnGeneratePasswordClick);
            backButton.onClick.AddListener(OnGoBackClick);
        }

        private void OnGeneratePasswordClick()
        {
            GeneratePasswordClick?.Invoke(this, EventArgs.Empty);
        }

        private void OnConfirmClick()
        {
            // Sends only the first field's text; the controller reads the view again anyway.
            ConfirmClick?.Invoke(this, passwordField.text);
        }

        private void OnGoBackClick()
        {
            GoBackClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
