/*
 * A disposable validation-feedback window that callers show and hide.
 */
using System;

namespace WorldEditing.UIElements.ValidationFeedback
{
	public interface IValidationFeedbackWindow : IDisposable
	{
		void Show();
		void Hide();
	}
}
