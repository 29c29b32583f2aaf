/*
 * A navigation element whose show can fail, reported through events.
 */
using System;

namespace UI.Navigation
{
	public interface IAsyncNavElement : INavElement
	{
		event EventHandler CantShowEvent;
		event EventHandler ShowEvent;
		event EventHandler HideEvent;

		bool IsViewActive();
		void InitView();
	}
}
