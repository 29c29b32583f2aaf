/*
 * Raises yes, no and go-back events from three serialized buttons whose click listeners are added
 * in Start; an event with no handler attached is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public sealed class StudentValidateHasAccountView : BaseLoginView
	{
		[SerializeField]
		private Button yesBtn;

		[SerializeField]
		private Button noBtn;

		[SerializeField]
		private Button backBtn;

		public event EventHandler YesClick;

		public event EventHandler NoClick;

		public event EventHandler GoBackClick;

		public void Start ()
		{
			yesBtn.onClick.AddListener(OnYesClick);
			noBtn.onClick.AddListener(OnNoClick);
			backBtn.onClick.AddListener(OnGoBackClick);
		}

		void OnNoClick ()
		{
			if (NoClick != null) { NoClick(this, EventArgs.Empty); }
		}

		void OnYesClick ()
		{
			if (YesClick != null) { YesClick(this, EventArgs.Empty); }
		}

		void OnGoBackClick ()
		{
			if (GoBackClick != null) { GoBackClick(this, EventArgs.Empty); }
		}
	}
}
