/*
 * Waits for the screen to report the outcome of its asynchronous show before completing
 * navigation, with Paused blocking further navigation meanwhile. On ShowEvent it hides the
 * previous screen and raises the shown events. On CantShowEvent it drops the screen from the list,
 * steps the index back and restores the previous screen as current.
 */
using System;
using UI.Navigation;

namespace UI.Screens
{
	public class AsyncNavSwitcher<T> : NavSwitcher<T> where T : class, IAsyncNavElement
	{
		public T PreviousScreen {get; private set;}

		protected override void ShowNav()
		{
			Paused = true;
			CurrentScreen.CantShowEvent += OnCantShow;
			CurrentScreen.ShowEvent += OnShown;
			CurrentScreen.Show();
		}

		void OnCantShow(object sender, EventArgs e)
		{
			Paused = false;
			CurrentIndex--;
			RemoveFromList(CurrentScreen);
			CurrentScreen.CantShowEvent -= OnCantShow;
			CurrentScreen.ShowEvent -= OnShown;
			CurrentScreen = PreviousScreen;
		}

		void OnShown(object sender, EventArgs e)
		{
			Paused = false;
	
			if (PreviousScreen != null)
			{
				PreviousScreen.Hide();
			}
	
	
			DispatchShownEvents();
			CurrentScreen.CantShowEvent -= OnCantShow;
			CurrentScreen.ShowEvent -= OnShown;
		}

		protected override void PrepareToShow()
		{
			// The outgoing screen is only recorded here, not hidden, so it stays visible until the
			// new screen reports success.
			PreviousScreen = CurrentScreen;
		}
	}
}
