/*
 * Exposes a family-mode login panel to its controller. The login fields, submit event and
 * forgot-credentials event live in a UserLoginControl, and this view forwards to it. The view adds
 * only a create-account button, whose click becomes CreateAccountEvent.
 */
using System;
using I2.Loc;
using LoginScreen.LoginFlow.FamilyMode.Components;
using UI.Behaviors;
using UI.UIElements.Popup;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyConnectView : BaseLoginView, IUserLoginView
    {
        [SerializeField]
        private UserLoginControl userLoginControl;
        [SerializeField]
        private Button createAccountBtn;

        public void Clear()
        {
            userLoginControl.Clear();
        }

        public void EnableLoginFields(bool isEnabled)
        {
            userLoginControl.EnableLoginFields(isEnabled);
        }

        /// <summary>
        /// Handlers are attached to the inner control itself, so the control raises the event, not
        /// this view.
        /// </summary>
        public event EventHandler<LoginRequestData> LoginSubmitEvent
        {
            add => this.userLoginControl.LoginSubmitEvent += value;
            remove => this.userLoginControl.LoginSubmitEvent -= value;
        }

        public event EventHandler ForgotCredentialsEvent
        {
            add => this.userLoginControl.ForgotCredentialsEvent += value;
            remove => this.userLoginControl.ForgotCredentialsEvent -= value;
        }

        /// <summary>
        /// The listener added here is removed in OnDestroy; a click with no subscriber is ignored
        /// through the null check.
        /// </summary>
        public void Start()
        {
            this.createAccountBtn.onClick.AddListener(() => { this.CreateAccountEvent?.Invoke(this, EventArgs.Empty); });
        }

        public event EventHandler CreateAccountEvent;

        private void OnDestroy()
        {
            this.createAccountBtn.onClick.RemoveAllListeners();
        }
    }
}
