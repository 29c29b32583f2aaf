/*
 * Single-button popup whose text is passed to its factory.
 */
using Zenject;

namespace UI.UIElements.Popup
{
    public class OkPopup : BaseSinglePopupWindow
    {
        #region Construct Methods
        
        [Inject]
        public void Construct(string contentTxt)
        {
            PopupText = contentTxt;
        }
        
        #endregion
        
        #region Installer

        public class Factory : PlaceholderFactory<string, OkPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }
        
        #endregion
    }
}
