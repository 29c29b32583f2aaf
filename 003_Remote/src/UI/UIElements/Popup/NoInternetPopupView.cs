/*
 * A window shown while the connection is down; HidePopup destroys its GameObject, and the empty
 * factory creates it.
 */
using UI.Behaviors;
using Zenject;

namespace UI.UIElements.Popup
{
    public class NoInternetPopupView : BaseUIWindow
    {
        public void HidePopup()
        {
            Destroy(gameObject);
        }

        public class Factory : PlaceholderFactory<NoInternetPopupView>
        {
        }
    }
}
