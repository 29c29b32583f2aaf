/*
 * Turns a click on the finish screen's single login button into a LoginClick event with no
 * payload, wired in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public sealed class CreateStudentFinishView : BaseLoginView
    {
        [SerializeField] private Button loginBtn;

        public event EventHandler LoginClick;

        public void Start()
        {
            loginBtn.onClick.AddListener(OnLoginClick);
        }

        private void OnLoginClick()
        {
            LoginClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
