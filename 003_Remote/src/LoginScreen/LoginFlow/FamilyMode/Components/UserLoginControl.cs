/*
 * Username and password form. Construct builds an enable/disable command for the confirm button,
 * and every text change reruns it, so confirm is enabled only while both fields are non-empty.
 * Submitting, either by click or by pressing Enter as the password field ends editing, copies both
 * fields into one reused request object and raises the login submit event. The optional
 * forgot-password button raises its own event. OnDestroy removes every listener that Start adds.
 */
using System;
using Commands;
using TMPro;
using UI.BlockUI;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.FamilyMode.Components
{
    public class UserLoginControl : MonoBehaviour, IUserLoginView
    {
        [SerializeField] private Button confirmButton;
        [SerializeField] private Button forgotPasswordBtn;
        [FormerlySerializedAs("nameInput")] [SerializeField] private TMP_InputField usernameInput;
        [SerializeField] private TMP_InputField passwordInput;
        
        /// <summary>
        /// A single instance is overwritten on each submit, so a handler that keeps the reference
        /// will later see newer values.
        /// </summary>
        private readonly LoginRequestData requestData = new LoginRequestData();

        private EnableDisableButtonCommand enableBtnCommand;
        private UIShieldManager shieldManager;

        public Button ConfirmButton => confirmButton;

        public TMP_InputField UsernameInput => usernameInput;

        public TMP_InputField PasswordInput => passwordInput;

        public event EventHandler ForgotCredentialsEvent;
        public event EventHandler<LoginRequestData> LoginSubmitEvent;

        [Inject]
        private void Construct(EnableDisableButtonCommand.Factory enableBtnFactory, UIShieldManager shieldManager)
        {
            // CheckIfButtonEnabled executes this command, so it has to exist before Start first
            // calls that method.
            enableBtnCommand = enableBtnFactory.Create(confirmButton, false);
            this.shieldManager = shieldManager;
        }

        public void Clear()
        {
            usernameInput.text = "";
            passwordInput.text = "";
        }

        public void EnableLoginFields(bool isEnabled)
        {
            usernameInput.interactable = isEnabled;
            passwordInput.interactable = isEnabled;
            // This toggles the Button component itself, not its interactable flag. That blocks
            // clicks and also the Enter path, since OnEndEdit checks enabled.
            confirmButton.enabled = isEnabled;
            // Re-evaluates the texts so the command's state matches the current field contents
            // after the toggle.
            CheckIfButtonEnabled();
        }

        private void Start()
        {
            confirmButton.onClick.AddListener(LoginSubmitted);
            if (forgotPasswordBtn != null)
            {
                forgotPasswordBtn.onClick.AddListener(() => { ForgotCredentialsEvent?.Invoke(this, EventArgs.Empty); });
            }

            //Add key event so enter key can be taken into account
            usernameInput.onValueChanged.AddListener(a => CheckIfButtonEnabled());
            passwordInput.onValueChanged.AddListener(a => CheckIfButtonEnabled());
            // onEndEdit also fires when focus is simply lost. OnEndEdit submits only if Enter was
            // pressed in that frame, so clicking away never logs in.
            passwordInput.onEndEdit.AddListener(a => OnEndEdit());

            CheckIfButtonEnabled();
        }

        private void OnDestroy()
        {
            confirmButton.onClick.RemoveAllListeners();
            if (forgotPasswordBtn != null)
            {
                forgotPasswordBtn.onClick.RemoveAllListeners();
            }

            usernameInput.onValueChanged.RemoveAllListeners();
            passwordInput.onValueChanged.RemoveAllListeners();
            passwordInput.onEndEdit.RemoveAllListeners();
        }

        private void CheckIfButtonEnabled()
        {
            // Only emptiness is checked. For example, a single space as username plus "x" as
            // password counts as filled and enables the button.
            var isEnabling = usernameInput.text != "" && passwordInput.text != "";
            enableBtnCommand.IsEnabling = isEnabling;
            enableBtnCommand.Execute();
        }

        private void OnEndEdit()
        {
            // Enter is ignored while the UI shield is active or while the confirm button component
            // is disabled by EnableLoginFields(false).
            if (!shieldManager.IsShieldActive && confirmButton.enabled)
            {
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    LoginSubmitted();
                }
            }
        }

        private void LoginSubmitted()
        {
            requestData.Username = usernameInput.text;
            requestData.Password = passwordInput.text;

            LoginSubmitEvent?.Invoke(this, requestData);
        }
    }
}
