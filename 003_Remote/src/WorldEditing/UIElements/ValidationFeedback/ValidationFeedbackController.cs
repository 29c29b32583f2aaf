/*
 * Backs the validation feedback window: the constructor shows the view listing the failed results,
 * and the view's submit-anyway button sends the challenge to the teacher despite those errors.
 */
using System.Collections.Generic;
using Database.Rules.Prerequisites;
using UI;
using Zenject;
using WorldEditing.Behavior;
using WorldEditing.Commands;

namespace WorldEditing.UIElements.ValidationFeedback
{
	public class ValidationFeedbackController : IValidationFeedbackWindow
	{
		/** Nested types **/

		#region Nested type: Factory

		public class Factory : PlaceholderFactory<IList<ValidationResult>, IValidationFeedbackWindow>
		{
		}

		#endregion

		/** Fields **/

		private readonly PlayTimer playTimer;
		private readonly ISendToTeacherCommand sendToTeacherCommand;
		private readonly IUIManager uiManager;
		private readonly IList<ValidationResult> validationErrors;
		private readonly ValidationFeedbackView view;

		/** Methods **/

		#region Constructor

		public ValidationFeedbackController(IUIManager uiManager, ValidationFeedbackView view,
			IList<ValidationResult> validationErrors, ISendToTeacherCommand sendToTeacherCommand, PlayTimer playTimer)
		{
			this.uiManager = uiManager;
			this.view = view;
			this.validationErrors = validationErrors;
			this.sendToTeacherCommand = sendToTeacherCommand;
			this.playTimer = playTimer;

			// The subscription made here is undone in Dispose.
			view.SubmitAnywayClicked += OnSubmitAnywayClicked;
			// The window is shown as soon as the controller is built; Show and Hide only repeat or
			// reverse that.
			uiManager.ShowWindow(view);
		}

		#endregion

		#region IValidationFeedbackWindow Members

		public void Dispose()
		{
			view.SubmitAnywayClicked -= OnSubmitAnywayClicked;
		}

		public void Show()
		{
			uiManager.ShowWindow(view);
		}

		public void Hide()
		{
			uiManager.HideWindow(view);
		}

		#endregion

		#region Event handlers

		private void OnSubmitAnywayClicked(object sender, System.EventArgs e)
		{
			// Pauses the timer before sending and resumes it only when the send fails; on success
			// it stays paused.
			playTimer.Paused = true;
			// The errors are set on the command before Execute, so the send carries them.
			sendToTeacherCommand.ValidationErrors = validationErrors;
			sendToTeacherCommand.Execute().Catch(error =>
			{
				playTimer.Paused = false;
				UnityEngine.Debug.LogException(error);
			});
		}

		#endregion
	}
}
