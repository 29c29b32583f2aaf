/*
 * A window that shows and hides itself through BaseUIWindow using the injected IUIManager, and
 * destroys its GameObject on Kill. Zenject's Construct sets the manager and must run before Show
 * or Hide.
 */
using UI;
using UI.Behaviors;
using UI.Navigation;
using Zenject;

namespace WorldEditing.ChangeTitle
{
    public class TitleInstructionWindow : BaseUIWindow, INavElement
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

        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
