/*
 * Contract for the classroom code entry form: the code text field and confirm button, flags
 * enabling input and confirmation, spinner and tick or cross feedback, promise-based show and
 * hide, and events for editing start and finish, value changes, going back and confirming.
 * GoBackClick and ConfirmClick are the click entry points that feed those events.
 */
using System;
using RSG;
using UI.UIElements;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.ClassroomCode
{
	/// <summary>
	/// Classroomcode UI form declaration.
	/// </summary>
	public interface IClassroomCodeView
	{
		EditingAwareTextField CodeInput { get; }
		Button ConfirmBtn { get; }
		string ClassroomCode { get; }
		bool ConfirmBtnEnabled { get; set; }
		bool InputEnabled { get; set; }

		void HideSpinner();
		void ShowSpinner();
		void ShowCorrectTick();
		void ShowIncorrectCross();

		IPromise Show();
		IPromise Hide();

		event EventHandler EditingStarted;
		event EventHandler EditingFinished;
		event EventHandler ValueChangedEvent;
		event EventHandler GoBackEvent;
		event EventHandler ClassroomConfirmed;

		void GoBackClick();
		void ConfirmClick();
	}
}
