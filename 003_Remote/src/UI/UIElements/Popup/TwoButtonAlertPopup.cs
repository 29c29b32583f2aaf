/*
 * Two-button popup with an additional title field. Its factory takes four strings; this class's
 * Construct sets the title, and the base Construct sets the content and button labels.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup
{
    public class TwoButtonAlertPopup : TwoTextButtonPopup
    {
        #region Serialized Fields
        
        [SerializeField]
        private TextMeshProUGUI titleField;
        
        #endregion
        
        #region Construct Methods
        
        [Inject]
        private void Construct(string titleTxt)
        {
            // Only the title is set here; the other texts are set by TwoTextButtonPopup's
            // Construct.
            titleField.text = titleTxt;
        }
        
        #endregion
        
        #region Installer

        public class Factory : PlaceholderFactory<string, string, string, string, TwoButtonAlertPopup>
        {
        }

        #endregion
    }
}
