/*
 * Single-button popup whose content text and button label are both set from factory arguments.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup
{
    public class TextButtonPopup : BaseSinglePopupWindow
    {
        #region Public Fields
        
        public TextMeshProUGUI ButtonLabel;

        #endregion
        
        #region Private Fields
        
        private string buttonLabelText;
        
        #endregion

        #region Constructor
        
        [Inject]
        void Construct(string contentTxt, string buttonLabelTxt)
        {
            PopupText = contentTxt;
            ButtonLabelText = buttonLabelTxt;
        }
        
        #endregion
        
        #region Text Edit Methods

        /// <summary>
        /// Keeps the stored string and the visible label in step; setting it updates both.
        /// </summary>
        public string ButtonLabelText
        {
            get => buttonLabelText;
            set
            {
                buttonLabelText = value;
                ButtonLabel.text = value;
            }
        }
        
        #endregion

        #region Installer
        
        public class Factory : PlaceholderFactory<string, string, TextButtonPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
