/*
 * Shows the subworld panel on its own, making it on first use and reusing it after that.
 */
using Commands;
using UI;
using UI.Behaviors;
using WorldEditing.UIElements.Subworld;

namespace WorldEditing.Commands
{
    public class OpenSubworldPanelCommand : ICommand
    {
        private SubWorldPanelController.Factory subWorldPanelFactory;
        private SubWorldPanelController panel;
        private IUIManager uiManager;

        public OpenSubworldPanelCommand(SubWorldPanelController.Factory subWorldPanelFactory, IUIManager uiManager)
        {
            this.subWorldPanelFactory = subWorldPanelFactory;
            this.uiManager = uiManager;
        }

        public void Execute()
        {
            // Without a factory nothing can be made, so Execute does nothing.
            if (subWorldPanelFactory == null) { return; }
            // Created only once, so the panel keeps its state between openings.
            if (panel == null)
            {
                panel = subWorldPanelFactory.Create();
            }

            uiManager.HideAllWindow();
            uiManager.ShowWindow(panel.GetComponent<BaseUIWindow>());
        }
    }
}
