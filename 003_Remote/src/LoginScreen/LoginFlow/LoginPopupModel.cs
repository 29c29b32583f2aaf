/*
 * Shared state for the login popup: the current LoginPopupState, a back stack of earlier states,
 * the classroom being verified, and the family-mode flag read from FamilyModeModel. Setting
 * CurrentState or calling GoBack raises StateChangeEvent, which LoginPopup and
 * MinorUpdateIndicator follow.
 */
using System;
using System.Collections.Generic;
using Remote.Family;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Utils.UI;
using Zenject;
using JetBrains.Annotations;

namespace LoginScreen.LoginFlow
{
	public class LoginPopupModel : IGoBack
	{
		public enum LoginPopupState
		{
			[UsedImplicitly] None,
			LoginStart,
			ForgotPassword,
			NewAccountCreated,
			LoginSuccess,
			GuestLogin,
			LoginFinished,
			LoginFinishedFinal,

			DemoMode,
			TeacherMode,
			NoClassroomAvailable,

			CreateAccount_TeacherOrStudent,
			CreateAccount_Teacher,
			CreateAccount_Student_ValidateHasAccount,
			CreateAccount_Student_AlreadyHasAccount,
			CreateAccount_Student_Connect,
			CreateAccount_Student_DisplayName,
			CreateAccount_Student_Username,
			CreateAccount_Student_Password,
			CreateAccount_Student_SaveCredentials,
			CreateAccount_Student_Finish,

			Family_ConnectToStart,
			Family_Confirm,
			Family_Deactivate,
			Family_FinishParam,
			Family_Param,
			Family_PickUser,
			Family_AddUser,

			/// <summary>
			/// These aliases share values with other members, so setting CurrentState to an alias
			/// while the state it equals is current raises no event.
			/// </summary>
			BrowseClassesList = LoginSuccess,
			GenericNews = LoginSuccess,
			Default = Family_Deactivate,
			Family_Pick = Family_ConnectToStart
		}

		/// <summary>
		/// Holds the states left through CurrentState. GoBack pops without pushing, so a second
		/// GoBack goes further back rather than undoing the first; Pop on an empty stack throws
		/// InvalidOperationException.
		/// </summary>
		private readonly Stack<LoginPopupState> backStack;
		private readonly FamilyModeModel familyModeModel;
		private readonly LoginScreenModel screenModel;

		private LoginPopupState currentState;

		private bool isWaitingForAccountCreation;

		[Inject]
		public LoginPopupModel(LoginScreenModel screenModel, FamilyModeModel familyModeModel)
		{
			this.screenModel = screenModel;
			this.familyModeModel = familyModeModel;
			backStack = new Stack<LoginPopupState>();
		}

		public bool IsFamilyMode { get { return familyModeModel.Enabled;}}
		
		public event EventHandler<bool> FamilyModeChangeEvent
		{
			add { familyModeModel.EnabledChanged += value; }
			remove { familyModeModel.EnabledChanged -= value; }
		}
		
		public bool IsWaitingForAccountCreation
		{
			get { return isWaitingForAccountCreation; }
			set
			{
				// The event fires only on an actual change.
				if (isWaitingForAccountCreation == value)
				{
					return;
				}

				isWaitingForAccountCreation = value;
				WaitingForAccountCreationEvent?.Invoke(this, value);
			}
		}

		public LoginPopupState CurrentState
		{
			get { return currentState; }
			set
			{
				// Example: in family mode, setting LoginStart stores Family_PickUser; if that is
				// already current, nothing is pushed or raised.
				if (value == LoginPopupState.LoginStart && IsFamilyMode)
				{
					value = LoginPopupState.Family_PickUser;
				}
				
				if (currentState == value)
				{
					return;
				}

				// The first change pushes None, the default value of currentState.
				backStack.Push(currentState);
				currentState = value;
				StateChangeEvent?.Invoke(this, currentState);
			}
		}

		public VerifyClassroomResponse Classroom { get; set; }
		public IPlayer LoggedInUser
		{
			get { return screenModel.LoggedInUser; }
		}

		public void GoBack()
		{
			// Bypasses the setter, so the family redirect and the same-state check are skipped and
			// nothing is pushed.
			currentState = backStack.Pop();
			StateChangeEvent?.Invoke(this, currentState);
		}

		public event EventHandler<bool> WaitingForAccountCreationEvent;
		public event EventHandler<LoginPopupState> StateChangeEvent;
	}
}
