/*
 * Shows an intro explanation popup on demand. The view is created lazily through its factory the
 * first time it is shown and reused afterwards.
 */
using UI.Navigation;
using UnityEngine;

namespace WorldEditing.GameModes.IntroMode
{
	public class IntroModeExplanationController: INavElement
	{
		private readonly IntroModeExplanationPopup.Factory viewFactory;
		private IntroModeExplanationPopup view;

		public IntroModeExplanationController(IntroModeExplanationPopup.Factory viewFactory)
		{
			this.viewFactory = viewFactory;
		}

		public void Hide()
		{
			// Hide and Kill do nothing until Show has created a view.
			if (view != null)
			{
				view.Hide();
			}
		}

		public void Show()
		{
			// The first call builds the view and shows it; later calls only re-show it.
			if (view == null)
			{
				InitView();
			}
			else
			{
				view.Show();
			}
		}

		public void Kill()
		{
			if (view != null)
			{
				Object.Destroy(view.gameObject);
			}
		}

		private void InitView()
		{
			view = viewFactory.Create();
			view.Show();
		}
	}
}
