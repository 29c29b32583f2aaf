/*
 * Presents the classroom code input as a username field, forwarding every property, method and
 * event to an injected ClassroomCodeView. Zenject sets the view through Construct, so no member
 * may be used before injection. UsernameConfirmed is the view's ClassroomConfirmed under another
 * name.
 */
using System;
using UI.UIElements;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public sealed class CreateStudentUsernameView : BaseLoginView
	{
		private ClassroomCode.ClassroomCodeView viewFacade;

		[Zenject.Inject]
		private void Construct (ClassroomCode.ClassroomCodeView view)
		{
			viewFacade = view;
		}

		public EditingAwareTextField CodeInput
		{
			get { return viewFacade.CodeInput; }
		}

		public Button ConfirmBtn
		{
			get { return viewFacade.ConfirmBtn; }
		}

		public string Username
		{ 
			// Always lowercased, so "Student1" reads as "student1"; the controller's
			// lowercase-only character check depends on this.
			get { return viewFacade.ClassroomCode.ToLower(); }
			set 
			{
				// The value must not be null, since ToLower is called on it; setting the text also
				// hides the spinner.
				viewFacade.ClassroomCode = value.ToLower();
				HideSpinner(); 
			}
		}

		public bool ConfirmBtnEnabled
		{
			get { return viewFacade.ConfirmBtnEnabled; }
			set { viewFacade.ConfirmBtnEnabled = value; }
		}

		public bool InputEnabled
		{
			get { return viewFacade.InputEnabled; }
			set { viewFacade.InputEnabled = value; }
		}

		public void HideSpinner ()
		{
			viewFacade.HideSpinner();
		}

		public void ShowSpinner ()
		{
			viewFacade.ShowSpinner();
		}

		public void ShowCorrectTick ()
		{
			viewFacade.ShowCorrectTick();
		}

		public void ShowIncorrectCross ()
		{
			viewFacade.ShowIncorrectCross();
		}

		public event EventHandler EditingStarted
		{
			add { viewFacade.EditingStarted += value; }
			remove { viewFacade.EditingStarted -= value; }
		}

		public event EventHandler EditingFinished
		{
			add { viewFacade.EditingFinished += value; }
			remove { viewFacade.EditingFinished -= value; }
		}

		public event EventHandler ValueChangedEvent
		{
			add { viewFacade.ValueChangedEvent += value; }
			remove { viewFacade.ValueChangedEvent -= value; }
		}

		public event EventHandler GoBackEvent
		{
			add { viewFacade.GoBackEvent += value; }
			remove { viewFacade.GoBackEvent -= value; }
		}

		public event EventHandler UsernameConfirmed
		{
			add { viewFacade.ClassroomConfirmed += value; }
			remove { viewFacade.ClassroomConfirmed -= value; }
		}
	}
}
