/*
 * Keeps an ordered history of navigation screens with a current index, shows one screen at a time,
 * and raises events telling listeners whether moving back or forward is possible. Show(screen)
 * places the screen just after the current one, moving it there if it is already listed. Every
 * show path runs through ShowImplementation, which calls PrepareToShow on the outgoing screen,
 * updates CurrentScreen and calls ShowNav. The protected Paused flag makes Show(screen), ShowNext
 * and ShowPrevious ignore calls.
 */
using System;
using System.Collections.Generic;

namespace UI.Navigation
{
	public class NavSwitcher<T> where T : class, INavElement
	{
		public T CurrentShowedScreen{ get { return CurrentScreen; } }

		private readonly List<T> screensList = new List<T>();

		protected int CurrentIndex;

		protected T CurrentScreen;

		protected bool Paused = false;

		public int MaxNavLength{
			get{
				return screensList.Count;
			}
		}


		public event EventHandler<T> ScreenShown;
		public event EventHandler AtFirstScreen;
		public event EventHandler AtLastScreen;
		public event EventHandler CanGoBack;
		public event EventHandler CanGoForward;

		public void Show(T screen)
		{
			if (Paused)
				return;

			if (screen == CurrentScreen)
			{
				return;
			}

			int insertedIndex = screensList.IndexOf(screen);

			// With an empty list the first screen goes to index 0; otherwise the target slot is
			// one past the current screen.
			if (screensList.Count != 0)
				CurrentIndex++;

			if (insertedIndex != -1)
			{
				screen = screensList[insertedIndex];
				screensList.RemoveAt(insertedIndex);

				// Removing an already-listed screen shrinks the list. For example, with list [A,B]
				// at index 1, showing A moves the index to 2, removes A to leave [B], drops the
				// index to 1, and inserts A to give [B,A].
				if (CurrentIndex > screensList.Count)
					CurrentIndex--;
			}

			screensList.Insert(CurrentIndex, screen);

			ShowImplementation();
		}

		/// <summary>
		/// pos must be a valid list index because ShowImplementation reads screensList at it; the
		/// Paused flag is not consulted here.
		/// </summary>
		public void Show(int pos)
		{
			CurrentIndex = pos;
			ShowImplementation();
		}

		/// <summary>
		/// Appends a screen to the end without showing it; a screen that is already listed is
		/// ignored.
		/// </summary>
		public void AddNext(T screen)
		{
			if (!screensList.Contains(screen))
				screensList.Add(screen);
		}

		protected void RemoveFromList(T screen)
		{
			int index = screensList.IndexOf(screen);

			if (index != -1)
			{
				screensList.RemoveAt(index);
			}
		}

		public void ShowNext()
		{
			if (Paused)
				return;

			if (HasNext())
			{
				CurrentIndex++;
				ShowImplementation();
			}
		}

		public void ShowPrevious()
		{
			if (Paused)
				return;

			if (HasPrevious())
			{
				CurrentIndex--;
				ShowImplementation();
			}
		}
			
		bool HasNext()
		{
			// With 3 screens, index 1 has a next screen and index 2 does not.
			return screensList.Count > CurrentIndex + 1;
		}

		bool HasPrevious()
		{
			return CurrentIndex != 0;
		}

		void ShowImplementation()
		{
			PrepareToShow();
			// PrepareToShow runs before CurrentScreen changes, so it still sees the outgoing
			// screen.
			CurrentScreen = screensList[CurrentIndex];

			ShowNav();
		}

		protected virtual void PrepareToShow()
		{
			CurrentScreen?.Hide();
		}

		/// <summary>
		/// Each side raises one event if subscribed: AtFirstScreen or CanGoBack, then AtLastScreen
		/// or CanGoForward.
		/// </summary>
		protected void DispatchShownEvents()
		{
			if (ScreenShown != null)
			{
				ScreenShown(this, CurrentScreen);
			}
		
			if (!HasPrevious())
			{
				if (AtFirstScreen != null)
					AtFirstScreen(this, EventArgs.Empty);
			}
			else
			{
				if (CanGoBack != null)
					CanGoBack(this, EventArgs.Empty);
			}
		
			if (!HasNext())
			{
				if (AtLastScreen != null)
					AtLastScreen(this, EventArgs.Empty);
			}
			else
			{
				if (CanGoForward != null)
					CanGoForward(this, EventArgs.Empty);
			}	
		}

		protected virtual void ShowNav(){
			DispatchShownEvents();
			CurrentScreen.Show();
		}
	}
}
