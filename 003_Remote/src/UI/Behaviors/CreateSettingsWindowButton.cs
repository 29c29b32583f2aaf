/*
 * Window-creating button that, once the base class has instantiated the window, creates a
 * PausePlayTimerWhileWindowOpenCommand bound to that window and executes it.
 */
using Commands;
using UnityEngine.EventSystems;
using Utils.Monobehaviour;
using Zenject;

#pragma warning disable 0649

namespace UI.Behaviors
{
	public class CreateSettingsWindowButton : CreateWindowButton
	{
		MonobehaviourDispatcher monoDispatcher;
		private PausePlayTimerWhileWindowOpenCommand.Factory stopTimerOnShowWindowFactory;

		[Inject]
		public void Construct(PausePlayTimerWhileWindowOpenCommand.Factory stopTimerOnShowWindowFactory)
		{
			this.stopTimerOnShowWindowFactory = stopTimerOnShowWindowFactory;
		}

		protected override void CreateWindow()
		{
			// The base call must come first so that windowInstance is set before the command
			// receives it.
			base.CreateWindow();

			stopTimerOnShowWindowFactory.Create(windowInstance).Execute();
		}
	}
}
