/*
 * Two-button popup whose content text and both button labels come from factory arguments.
 */
using TMPro;
using Zenject;

namespace UI.UIElements.Popup
{
    public class TwoTextButtonPopup : TwoChoicePopupWindow
    {
        #region Public Fields
        
        public TextMeshProUGUI ConfirmButtonLabel;
        
        public TextMeshProUGUI DenyButtonLabel;
        
        #endregion

        #region Construct Methods

        [Inject]
        private void Construct(string contentTxt, string confirmLabelTxt, string denyLabelTxt)
        {
            InitTexts(contentTxt, confirmLabelTxt, denyLabelTxt);
        }
        
        #endregion

        #region Initialization Methods

        /// <summary>
        /// Protected so that subclasses can set the three texts again after construction.
        /// </summary>
        protected void InitTexts(string contentTxt, string confirmLabelTxt, string denyLabelTxt)
        {
            PopupText = contentTxt;
            ConfirmButtonLabel.text = confirmLabelTxt;
            DenyButtonLabel.text = denyLabelTxt;
        }
        
        #endregion
        
        #region Installer

        public class Factory : PlaceholderFactory<string, string, string, TwoTextButtonPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
