/*
 * Window whose Show and Hide pass the injected UI manager to the base window. Zenject calls
 * Construct, and the nested Factory lets the controller create instances.
 */
using UI;
using UI.Behaviors;
using Zenject;

namespace MainMenu.Views
{
    public class ChangeTitleView : BaseUIWindow
    {
        private IUIManager uiManager;

        [Inject]
        public void Construct(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }

        public void Show()
        {
            base.Show(uiManager);
        }

        public void Hide()
        {
            base.Hide(uiManager);
        }

        public class Factory : PlaceholderFactory<ChangeTitleView>
        {
        }
    }
}
