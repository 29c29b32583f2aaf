/*
 * Shared login-scene state: the logged-in user, the classroom manager, the main menu deep link and
 * two notification events.
 */
using System;
using Users.Interfaces;

namespace LoginScreen
{
	public class LoginScreenModel
	{
		public event EventHandler AnimationPlayedEvent;

		private LoginScreen.UpdateIndicator.ClientUpdateManager.UpdateType updateType = UpdateIndicator.ClientUpdateManager.UpdateType.NONE;

		private bool isAnimationPlayed;
		public bool IsAnimationPlayed
		{
			get { return isAnimationPlayed; }
			set
			{
				// Raises AnimationPlayedEvent on every set, even when the value is unchanged or
				// false.
				isAnimationPlayed = value;
				AnimationPlayedEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		public IPlayer LoggedInUser { get; set; }
		public IClassroomManager ClassroomManager { get; set; }
		public string MainMenuDeepLink { get; set; }
		
		public event EventHandler MainMenuAnimationStartedEvent;
		public void MainMenuAnimationStarted()
		{
			MainMenuAnimationStartedEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
