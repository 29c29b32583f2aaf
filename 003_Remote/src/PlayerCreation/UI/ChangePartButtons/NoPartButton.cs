/*
 * Button that removes one part type, TMetadata, from the character being created. A click asks the
 * manager to clear that type and then shows the selected look: the background appears and the icon
 * goes fully opaque. The button then listens for ObjectChangedEvent and MetadataCreatedEvent, and
 * either one restores the deselected look: background hidden and icon alpha 0.4. The
 * ObjectChangedEvent handler removes itself after one call, while the MetadataCreatedEvent handler
 * stays until OnDestroy. The image and background fields are not injected; CustomFactory fills
 * them from the prefab's ChangePartButtonsExposed.
 */
using Database.Metadata;
using UnityAnimatedButton = Plugins.UnityAnimatedButton.UnityAnimatedButton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class NoPartButton<TMetadata> : MonoBehaviour, IPointerClickHandler where TMetadata : IMetadata
    {
        private CharacterCreationManager characterCreationManager;

        private Image image;
        private GameObject backgroundImage;

        [Inject]
        public void Construct(CharacterCreationManager characterCreationManager)
        {
            this.characterCreationManager = characterCreationManager;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clearing before subscribing keeps any events raised during the clear from
            // deselecting this button at once.
            characterCreationManager.ClearComponent(typeof(TMetadata));
            // Removing before adding keeps repeated clicks from stacking duplicate handlers.
            characterCreationManager.MetadataCreatedEvent -= OnMetadataCreated;
            characterCreationManager.MetadataCreatedEvent += OnMetadataCreated;
            MarkSelected();
        }

        private void MarkSelected()
        {
            backgroundImage.SetActive(true);
            image.color = Color.white;

            characterCreationManager.ObjectChangedEvent -= OnChangedObject;
            characterCreationManager.ObjectChangedEvent += OnChangedObject;
        }

        private void Deselect()
        {
            backgroundImage.SetActive(false);
            image.color = new Color(1, 1, 1, 0.4f);
        }

        public void OnChangedObject(object sender, System.EventArgs e)
        {
            Deselect();
            // One-shot: later object changes no longer reach this button until it is clicked
            // again.
            characterCreationManager.ObjectChangedEvent -= OnChangedObject;
        }

        public void OnMetadataCreated(object sender, System.EventArgs e)
        {
            Deselect();
        }

        private void OnDestroy()
        {
            characterCreationManager.MetadataCreatedEvent -= OnMetadataCreated;
            characterCreationManager.ObjectChangedEvent -= OnChangedObject;
        }

        public class CustomFactory<TButton> : IFactory<TButton> where TButton : NoPartButton<TMetadata>
        {
            private readonly DiContainer diContainer;
            private readonly Installers.PlayerCreationInstaller.Settings settings;

            public CustomFactory(DiContainer diContainer, Installers.PlayerCreationInstaller.Settings settings)
            {
                this.diContainer = diContainer;
                this.settings = settings;
            }

            public TButton Create()
            {
                // Every part type shares the NoPartButtonPrefab; the generic TButton component is
                // added on top of it.
                var buttonObject = diContainer.InstantiatePrefab(settings.NoPartButtonPrefab);
                var button = diContainer.InstantiateComponent<TButton>(buttonObject);
                var animatedButtonContainer = button.GetComponent<ChangePartButtonsExposed>();
                // Being nested, the factory can set these private fields, which MarkSelected and
                // Deselect rely on.
                button.backgroundImage = animatedButtonContainer.BackgroundImage;
                button.image = animatedButtonContainer.IconImage;

                return button;
            }
        }

        public class Factory : PlaceholderFactory<NoPartButton<TMetadata>>
        {
        }
    }
}
