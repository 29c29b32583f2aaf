/*
 * Login form contract raising a submit event with LoginRequestData and a forgot-credentials event.
 */
using System;

namespace LoginScreen.LoginFlow.FamilyMode.Components
{
	public interface IUserLoginView
	{
		event EventHandler ForgotCredentialsEvent;
		event EventHandler<LoginRequestData> LoginSubmitEvent;

		void Clear();
		void EnableLoginFields(bool isEnabled);
	}
}
