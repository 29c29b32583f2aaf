/*
 * A popup with a text field and one confirm button: setting PopupText updates the shown text, and
 * a click on the confirm button, wired in Awake, raises ConfirmEvent through the overridable
 * OnConfirmClick.
 */
using System;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;

namespace UI.UIElements.Popup
{
    public class BaseSinglePopupWindow : SingleUseUIWindow
    {
        public GameObject ButtonHolder;
        public Button ConfirmButton;
        public TextMeshProUGUI MainTextField;
        private string popupText;

        public string PopupText
        {
            get => popupText;
            // The label is written before the backing field, so MainTextField must be assigned
            // before any text is set.
            set
            {
                MainTextField.text = value;
                popupText = value;
            }
        }

        public event EventHandler ConfirmEvent;

        private void Awake()
        {
            ConfirmButton.onClick.AddListener(OnConfirmClick);
        }

        public void DestroyButtons()
        {
            if (ButtonHolder != null)
            {
                Destroy(ButtonHolder);
            }
        }

        protected virtual void OnConfirmClick()
        {
            ConfirmEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
