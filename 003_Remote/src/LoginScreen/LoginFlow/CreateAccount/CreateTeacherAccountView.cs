/*
 * Turns clicks on three serialized buttons into the view's go-back, teacher platform and menu
 * events, adding the listeners in Unity's Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public sealed class CreateTeacherAccountView : BaseLoginView
	{
		[SerializeField]
		Button teacherPlatformButton;

		[SerializeField]
		Button menuButton;

		[SerializeField]
		Button backButton;

		public event EventHandler GoBackEvent;

		public event EventHandler TeacherPlatformClick;

		public event EventHandler MenuClick; 

		public void Start()
		{
			teacherPlatformButton.onClick.AddListener(OnTeacherPlatformClick);
			menuButton.onClick.AddListener(OnMenuClick);
			backButton.onClick.AddListener(GoBackClick);
		}

		/// <summary>
		/// Public so that the go-back event can also be raised without a click; nothing happens
		/// when no handler is attached.
		/// </summary>
		public void GoBackClick()
		{
			if (GoBackEvent != null) { GoBackEvent(this, EventArgs.Empty); }
		}

		private void OnMenuClick()
		{
			if (MenuClick != null) { MenuClick(this, EventArgs.Empty); }
		}

		private void OnTeacherPlatformClick()
		{
			if (TeacherPlatformClick != null) { TeacherPlatformClick(this, EventArgs.Empty); }
		}

	} 
}
