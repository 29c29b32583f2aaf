/*
 * Head color swatch that sends its ColorizeAsset color to CharacterCreationManager on click and
 * shows Foreground while that color is the chosen one. Marking subscribes to SkinChangedEvent, and
 * the next head color change hides the foreground and unsubscribes. The click calls
 * ChangeHeadColor before marking, so the button does not clear its own highlight.
 */
using System;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PlayerCreation.UI
{
    [RequireComponent(typeof(ColorizeAsset))]
    public class ChangeHeadColorButton : MonoBehaviour, IPointerClickHandler
    {
        public GameObject Foreground;

        private CharacterCreationManager characterCreationManager;
        private ColorizeAsset colorizeAsset;

        [Zenject.Inject]
        public void Construct(CharacterCreationManager manager)
        {
            characterCreationManager = manager;
            colorizeAsset = GetComponent<ColorizeAsset>();
            if (ValidateIfSelected())
            {
                MarkSelected();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            characterCreationManager.ChangeHeadColor(colorizeAsset.SelectedColor);
            MarkSelected();
        }

        public void OnColorChanged(object sender, EventArgs e)
        {
            Foreground.SetActive(false);
            characterCreationManager.SkinChangedEvent -= OnColorChanged;
        }


        /// <summary>
        /// Compares against the stored HeadColor string, in the '#RRGGBBAA' form that SaveCharacter
        /// writes, so a color that was picked but not yet saved does not match.
        /// </summary>
        private bool ValidateIfSelected()
        {
            Color color;
            var status = ColorUtility.TryParseHtmlString(characterCreationManager.Metadata.HeadColor, out color);
            return color == colorizeAsset.SelectedColor;
        }

        private void MarkSelected()
        {
            Foreground.SetActive(true);
            characterCreationManager.SkinChangedEvent += OnColorChanged;
        }

        private void OnDestroy()
        {
            characterCreationManager.SkinChangedEvent -= OnColorChanged;
        }
    }
}
