/*
 * Maps clicks on the teacher, student and back buttons to events, adding the listeners in Unity's
 * Start; GoBackClick is public, so the back event can also be raised from code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public sealed class TeacherOrStudentView : BaseLoginView
	{
		[SerializeField]
		Button teacherBtn;

		[SerializeField]
		Button studentBtn;

		[SerializeField]
		Button backBtn;

		public event EventHandler GoBackEvent;

		public event EventHandler TeacherClick;

		public event EventHandler StudentClick;

		public void Start()
		{
			teacherBtn.onClick.AddListener(OnTeacherClick);
			studentBtn.onClick.AddListener(OnStudentClick);
			backBtn.onClick.AddListener(GoBackClick);
		}

		public void GoBackClick()
		{
			if (GoBackEvent != null) { GoBackEvent(this, EventArgs.Empty); }
		}

		private void OnStudentClick()
		{
			if (StudentClick != null) { StudentClick(this, EventArgs.Empty); }
		}

		private void OnTeacherClick()
		{
			if (TeacherClick != null) { TeacherClick(this, EventArgs.Empty); }
		}
	}
}
