/*
 * Exposes the four serialized buttons of the already-has-account screen as events. Start adds one
 * click listener per button, and each listener raises its event only when a handler is attached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public sealed class StudentAlreadyHasAccountView : BaseLoginView
	{
		[SerializeField]
		private Button forgotPasswordButton;

		[SerializeField]
		private Button createAccountButton;

		[SerializeField]
		private Button useAccountButton;

		[SerializeField]
		private Button backButton;

		public event EventHandler UseAccountClick;

		public event EventHandler CreateAccountClick;

		public event EventHandler ForgotPasswordClick;

		public event EventHandler GoBackClick;

		/// <summary>
		/// Listeners are added once in Start, so the buttons keep working across controller Show
		/// and Hide cycles, which only change who handles the events.
		/// </summary>
		public void Start ()
		{
			forgotPasswordButton.onClick.AddListener(OnForgotPasswordClick);
			createAccountButton.onClick.AddListener(OnCreateAccountClick);
			useAccountButton.onClick.AddListener(OnUseAccountClick);
			backButton.onClick.AddListener(OnGoBackClick);
		}

		void OnCreateAccountClick ()
		{
			if (CreateAccountClick != null) { CreateAccountClick(this, EventArgs.Empty); }
		}

		void OnUseAccountClick ()
		{
			if (UseAccountClick != null) { UseAccountClick(this, EventArgs.Empty); }
		}

		void OnForgotPasswordClick ()
		{
			if (ForgotPasswordClick != null) { ForgotPasswordClick(this, EventArgs.Empty); }
		}

		void OnGoBackClick ()
		{
			if (GoBackClick != null) { GoBackClick(this, EventArgs.Empty); }
		}
	}
}
