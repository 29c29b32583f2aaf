/*
 * Popup with a title and a text that closes itself through the UI manager when confirmed.
 */
using TMPro;
using UI.Behaviors;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup
{
    public class TitleTextPopup : BaseSinglePopupWindow
    {
        #region Public Fields
        
        public TextMeshProUGUI TitleLabel;
        
        #endregion
        
        #region Private Fields
        
        private IUIManager uiManager;
        
        #endregion

        #region Construct Methods

        [Inject]
        private void Construct(string contentTxt, string titleTxt, IUIManager uiManager)
        {
            this.uiManager = uiManager;
            PopupText = contentTxt;
            TitleLabel.text = titleTxt;
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Replaces the base confirm handling; confirming only asks the UI manager to hide this
        /// window.
        /// </summary>
        protected override void OnConfirmClick()
        {
            uiManager.HideWindow(this);
        }
        
        #endregion
        
        #region Installer

        public class Factory : PlaceholderFactory<string, string, TitleTextPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
