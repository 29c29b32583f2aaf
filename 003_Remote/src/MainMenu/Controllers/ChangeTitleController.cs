/*
 * Navigation element that creates its view from the factory on the first Show and reuses it
 * afterwards. Hide does nothing until a view exists.
 */
using MainMenu.Views;
using UI.Navigation;

namespace MainMenu.Controllers
{
    public class ChangeTitleController : INavElement
    {
        private readonly ChangeTitleView.Factory viewFactory;
        private ChangeTitleView view;

        public ChangeTitleController(ChangeTitleView.Factory viewFactory)
        {
            this.viewFactory = viewFactory;
        }

        public void Hide()
        {
            if (view != null)
            {
                view.Hide();
            }
        }

        public void Show()
        {
            if (view == null)
            {
                view = viewFactory.Create();
            }

            view.Show();
        }

        /// <summary>
        /// Destroys the view's whole GameObject. The view field itself is not cleared here.
        /// </summary>
        public void Kill()
        {
            if (view != null)
            {
                UnityEngine.Object.Destroy(view.gameObject);
            }
        }
    }
}
