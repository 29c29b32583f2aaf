/*
 * Shows the single-subworld challenge panel on its own, after hiding every other window.
 */
using Commands;
using UI;
using UI.Behaviors;
using WorldEditing.UIElements.Subworld;

namespace WorldEditing.Commands
{
    public class OpenSingleSubWorldChallengePanelCommand : ICommand
    {
        private readonly SingleSubWorldChallengePanel.Factory subWorldPanelFactory;
        private SingleSubWorldChallengePanel panel;
        private readonly IUIManager uiManager;

        public OpenSingleSubWorldChallengePanelCommand(SingleSubWorldChallengePanel.Factory subWorldPanelFactory,
            IUIManager uiManager)
        {
            this.subWorldPanelFactory = subWorldPanelFactory;
            this.uiManager = uiManager;
        }

        public void Execute()
        {
            // The panel is made on the first Execute only; later calls show the same instance
            // again.
            if (panel == null)
            {
                panel = subWorldPanelFactory.Create();
            }

            // Hiding all windows first leaves this panel as the only one on screen.
            uiManager.HideAllWindow();
            uiManager.ShowWindow(panel.GetComponent<BaseUIWindow>());
        }
    }
}
