/*
 * Hair colour swatch in character creation. A swatch counts as selected when the manager's
 * HairColor string, parsed as an HTML colour, equals the swatch's SelectedColor. Clicking sends
 * that colour to the manager and marks the swatch selected: the Foreground shows and the swatch
 * listens for colour and hair changes. The next colour change from any swatch hides the Foreground
 * and detaches those two handlers. The Foreground also stays hidden while the current hair ID is
 * 0. The MetadataCreatedEvent handler is kept until OnDestroy.
 */
using System;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using UnityAnimatedButton = Plugins.UnityAnimatedButton.UnityAnimatedButton;

namespace PlayerCreation.UI.ChangePartButtons
{
    [RequireComponent(typeof(ColorizeAsset))]
    public class ChangeHairColorButton : MonoBehaviour, IPointerClickHandler
    {
        public GameObject Foreground;

        private CharacterCreationManager characterCreationManager;
        private ColorizeAsset colorizeAsset;

        [Inject]
        public void Construct(CharacterCreationManager manager)
        {
            characterCreationManager = manager;
            // RequireComponent ensures the ColorizeAsset exists, and ValidateIfSelected needs it
            // right below.
            colorizeAsset = GetComponent<ColorizeAsset>();

            // On creation, the swatch that already matches the stored colour highlights itself.
            if (ValidateIfSelected())
            {
                MarkSelected();
            }

            characterCreationManager.MetadataCreatedEvent += OnHairChanged;
            CheckIfCharacterHasHair();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            characterCreationManager.ChangeHairColor(colorizeAsset.SelectedColor);
            MarkSelected();
        }

        public void OnColorChanged(object sender, EventArgs e)
        {
            // Fires for any colour change, so only the swatch clicked next becomes highlighted
            // again.
            Foreground.SetActive(false);
            characterCreationManager.HairColorChangedEvent -= OnColorChanged;
            characterCreationManager.HairChangedEvent -= OnHairChanged;
        }

        public void OnHairChanged(object sender, EventArgs e)
        {
            CheckIfCharacterHasHair();
        }

        public void CheckIfCharacterHasHair()
        {
            // Even the matching swatch is hidden when the current metadata's HairId is 0.
            Foreground.SetActive(ValidateIfSelected() && characterCreationManager.GetCurrentMetadata().HairId != 0);
        }

        private bool ValidateIfSelected()
        {
            ColorUtility.TryParseHtmlString(characterCreationManager.Metadata.HairColor, out var color);
            return color == colorizeAsset.SelectedColor;
        }

        private void MarkSelected()
        {
            Foreground.SetActive(value: true);
            characterCreationManager.HairColorChangedEvent += OnColorChanged;
            characterCreationManager.HairChangedEvent += OnHairChanged;
        }

        private void OnDestroy()
        {
            characterCreationManager.HairColorChangedEvent -= OnColorChanged;
            characterCreationManager.HairChangedEvent -= OnHairChanged;
            characterCreationManager.MetadataCreatedEvent -= OnHairChanged;
        }
    }
}
