/*
 * Holds two panels of the deactivation step, a login panel and a deactivated panel. It starts on
 * the login panel and switches once, through ShowDeactivatedScreen. Login events are forwarded to
 * an inner UserLoginControl, and the back button raises BackToMenuEvent.
 */
using System;
using LoginScreen.LoginFlow.FamilyMode.Components;
using RSG;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyDeactivateView : BaseLoginView
    {
        [SerializeField] private GameObject connectScreen = null;
        [SerializeField] private UserLoginControl userLoginControl = null;
        [SerializeField] private Button backToMenuBtn = null;

        [SerializeField]
        private GameObject deactivatedScreen;

        public event EventHandler BackToMenuEvent;

        private void Start()
        {
            // Start resets the panels so the login panel is the first one seen, whatever state
            // they were saved in.
            this.connectScreen.SetActive(true);
            this.deactivatedScreen.SetActive(false);
            this.backToMenuBtn.onClick.AddListener(() => { this.BackToMenuEvent?.Invoke(this, EventArgs.Empty); });
        }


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

        private void OnDestroy()
        {
            this.backToMenuBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Returns the promise from the base class's SwitchPanel, moving from the connect panel to
        /// the deactivated one.
        /// </summary>
        public IPromise ShowDeactivatedScreen()
        {
            return SwitchPanel(connectScreen, deactivatedScreen);
        }
    }
}
