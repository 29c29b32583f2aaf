/*
 * Exposes the display-name input field, confirm button and back button to its controller as plain
 * C# events and properties. Start wires the Unity button and text callbacks and disables confirm
 * until the controller or a text change re-enables it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public sealed class CreateStudentDisplayNameView : BaseLoginView
    {
        [SerializeField] private TMP_InputField textField;
        [SerializeField] private Button confirmBtn;
        [SerializeField] private Button backBtn;

        /// <summary>
        /// Raised on every text edit with no payload; the controller reads DisplayName itself.
        /// </summary>
        public event EventHandler TextFieldChanged;
        public event EventHandler<string> ConfirmClick;
        public event EventHandler GoBackClick;

        public string DisplayName
        {
            get => textField.text;
            set => textField.text = value;
        }
        
        public bool ConfirmBtnEnabled
        {
            get => confirmBtn.interactable;
            set => confirmBtn.interactable = value;
        }

        public void Start()
        {
            confirmBtn.onClick.AddListener(OnConfirmClick);
            backBtn.onClick.AddListener(OnGoBackClick);
            textField.onValueChanged.AddListener(OnTextFieldValueChanged);
            ConfirmBtnEnabled = false;
        }

        private void OnTextFieldValueChanged(string value)
        {
            TextFieldChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnConfirmClick()
        {
            // The current text is passed as the event argument, although the controller reads
            // DisplayName instead.
            ConfirmClick?.Invoke(this, textField.text);
        }

        private void OnGoBackClick()
        {
            GoBackClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
