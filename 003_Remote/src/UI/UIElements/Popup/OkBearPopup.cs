/*
 * Single-button popup that shows a text and one of several bear pictures. The bear picture is
 * chosen by a BearType value. The text and bear type come from the factory, and the settings
 * holding the sprites are injected.
 */
using Installers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements.Popup
{
    public class OkBearPopup : BaseSinglePopupWindow
    {
        #region Public Fields

        public Image BearImage;
        
        #endregion

        #region Private Fields

        private ProjectInstaller.Settings settings;
        
        #endregion
        
        #region  Construct Methods
        
        [Inject]
        public void Construct(string contentTxt, BearPopUp.BearType bearType, ProjectInstaller.Settings settings)
        {
            // Settings must be stored before ShowGoodBear, which reads the sprites from them.
            this.settings = settings;
            PopupText = contentTxt;
            ShowGoodBear(bearType);
        }
        
        #endregion

        #region Unity Methods

        /// <summary>
        /// Maps each bear type to its sprite from the injected settings.
        /// </summary>
        private void ShowGoodBear(BearPopUp.BearType bearType)
        {
            switch (bearType)
            {
                case BearPopUp.BearType.Explorer:
                    BearImage.sprite = settings.ExplorerBear;
                    break;
                case BearPopUp.BearType.Old:
                    BearImage.sprite = settings.OldBear;
                    break;
                case BearPopUp.BearType.Builder:
                    BearImage.sprite = settings.BuilderBear;
                    break;
                case BearPopUp.BearType.Writer:
                    BearImage.sprite = settings.WriterBear;
                    break;
                // Any other bear type falls back to the explorer sprite.
                default:
                    BearImage.sprite = settings.ExplorerBear;
                    break;
            }
        }

        #endregion

        #region Installer

        /// <summary>
        /// Takes the text and bear type; the settings are resolved from the container.
        /// </summary>
        public class Factory : PlaceholderFactory<string, BearPopUp.BearType, OkBearPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
