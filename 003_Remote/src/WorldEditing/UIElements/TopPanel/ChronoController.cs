/*
 * Drives the challenge countdown and its end: every fixed tick shows the remaining time, timer
 * events raise 15-, 10- and 5-minute alerts, and running out pauses the timer, updates the
 * challenge, and ends it if time is still up.
 */
using WorldEditing.Behavior;
using WorldEditing.Commands;
using Constants;
using Database.Rules;
using I2.Loc;
using RSG;
using UI;
using UI.Behaviors;
using UI.UIElements.Popup;
using UnityEngine;
using Utils;
using Zenject;

namespace WorldEditing.UIElements.TopPanel
{
	public class ChronoController : IFixedTickable
	{
		private readonly IChallengeProvider challengeProvider;
		private readonly PlayTimer playTimer;
		private readonly ISendToTeacherCommand sendToTeacherCommand;
		private readonly IUIManager uiManager;
		private readonly UpdateChallengeCombo updateChallengeCombo;
		private readonly ChronoView view;

		#region Constructor

		public ChronoController(ChronoView view, PlayTimer playTimer, ISendToTeacherCommand sendToTeacherCommand,
			IUIManager uiManager, IChallengeProvider challengeProvider, UpdateChallengeCombo updateChallengeCombo)
		{
			this.view = view;
			this.sendToTeacherCommand = sendToTeacherCommand;
			this.challengeProvider = challengeProvider;
			this.uiManager = uiManager;
			this.updateChallengeCombo = updateChallengeCombo;
			this.playTimer = playTimer;
			this.playTimer.FiveMinRemaining += () => Alert(5);
			this.playTimer.TenMinRemaining += () => Alert(10);
			this.playTimer.FifteenMinRemaining += () => Alert(15);
			this.playTimer.OutOfTime += StopAndValidate;
		}

		#endregion

		#region IFixedTickable Members

		public void FixedTick()
		{
			// An infinite remaining time is displayed as 0.
			view.Display(float.IsPositiveInfinity(playTimer.TimeRemaining) ? 0f : playTimer.TimeRemaining);
		}

		#endregion

		public void StopAndValidate()
		{
			playTimer.Paused = true;

			updateChallengeCombo.Execute().Then(() =>
			{
				// Time is read again once the update resolves; only zero or less ends the
				// challenge, and any remaining time unpauses the timer.
				if (playTimer.TimeRemaining <= 0)
				{
					return EndChallenge();
				}

				playTimer.Paused = false;
				return PromiseUtil.Resolve();
			}).Catch(Debug.LogException);
		}

		private IPromise EndChallenge()
		{
			// On this path the timer stays paused, and sending runs only after the stop popup's
			// promise resolves.
			uiManager.HideAllWindow();
			return uiManager.ShowOkPopup(LocalizationManager.GetTranslation("chronoStop"),
					BearPopUp.BearType.OldAnimated, false)
				.Then(() => sendToTeacherCommand.Execute())
				.Catch((error) =>
				{
					// A failure in the popup or in the send marks the user challenge as waiting
					// for validation and shows a failure popup.
					Debug.LogException(error);
					challengeProvider.CurrentUserChallenge.UserChallengeState =
						UserChallengeStates.WAITING_FOR_VALIDATION;
					uiManager.ShowOkPopup(LocalizationManager.GetTranslation("challenge_timeout_failure"),
						BearPopUp.BearType.None, false);
				});
		}

		public void Alert(float timeRemaining)
		{
			// The minute count fills the translated chronoAlert template, so Alert(10) passes 10.
			uiManager.ShowOkPopup(
				string.Format(LocalizationManager.GetTranslation("chronoAlert"),
					timeRemaining),
				BearPopUp.BearType.None, false);
		}
	}
}
