/*
 * Yes/no popup whose content text is passed to its factory.
 */
using Zenject;

namespace UI.UIElements.Popup
{
    public class YesNoPopup : TwoChoicePopupWindow
    {
        #region Construct Methods
        
        [Inject]
        private void Construct(string contentTxt)
        {
            PopupText = contentTxt;
        }
        
        #endregion
        
        #region Installer

        public class Factory : PlaceholderFactory<string, YesNoPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
