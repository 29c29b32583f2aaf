/*
 * Tears down a navigation element's cached view and rebuilds it at once, but only if it was
 * showing. Setup must be called before Execute.
 */
using Commands;
using Commands.PromiseCommands;
using UI.Navigation;
using UnityEngine;
using Zenject;

namespace MainMenu.Commands
{
    public class ClearNavCacheCommand : ICommand
    {
        private IAsyncNavElement navElement;
        private MonoBehaviour view;

        public void Execute()
        {
            // Read before the view is destroyed, so the choice below reflects whether the view was
            // visible before teardown.
            var previousActive = navElement.IsViewActive();

            if (view != null)
            {
                UnityEngine.Object.Destroy(view.gameObject);
                view = null;
            }

            // A hidden view is not recreated here; its owner rebuilds it on its next Show.
            if (previousActive)
            {
                navElement.InitView();
            }
        }

        public void Setup(IAsyncNavElement navElement, MonoBehaviour view)
        {
            this.navElement = navElement;
            this.view = view;
        }
    }
}
