/*
 * A popup that shows an icon and a line of text, both supplied by its factory at creation and
 * written into the serialized image and label during injection.
 */
using TMPro;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements.Popup
{
    public class IconTextPopup : SingleUseUIWindow
    {
        [SerializeField]
        private Image iconImage = default;
        [SerializeField]
        private TextMeshProUGUI textField = default;

        [Inject]
        private void Construct(Sprite icon, string text)
        {
            iconImage.sprite = icon;
            textField.text = text;
        }

        public class Factory : PlaceholderFactory<Sprite, string, IconTextPopup>
        {
            [Inject]
            public Factory()
            { }
        }
    }
}
