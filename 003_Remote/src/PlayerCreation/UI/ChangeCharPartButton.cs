/*
 * Base for buttons that each pick one character part of a given metadata type and show whether
 * that part is currently worn. A click passes the metadata to
 * CharacterCreationManager.ChangeComponent and then marks this button. Marking subscribes to
 * ObjectChangedEvent, so the next change from any button clears the highlight and removes the
 * subscription. When the manager's metadata is replaced, the buttons re-evaluate their state
 * through ValidateIfSelected.
 */
using System;
using Database.Metadata;
using Installers;
using UI.Behaviors;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace PlayerCreation.UI
{
    public abstract class ChangeCharPartButton<TMetadata> : MetadataButton<TMetadata>, IPointerClickHandler
        where TMetadata : CharacterObjectMetadata
    {
        protected CharacterCreationManager CharacterCreationManager;

        /// <summary>
        /// Builds a button from the configured prefab: the container instantiates it and adds
        /// TButton, which runs Construct, and the image references are copied from
        /// ChangePartButtonsExposed. Metadata is set last, so the selection check in its setter
        /// sees the injected manager and the copied BackgroundImage.
        /// </summary>
        public class CustomFactory<TButton> : IFactory<TMetadata, TButton> where TButton : ChangeCharPartButton<TMetadata>
        {
            private readonly DiContainer diContainer;
            private readonly PlayerCreationInstaller.Settings settings;

            public CustomFactory(DiContainer diContainer, PlayerCreationInstaller.Settings settings)
            {
                this.diContainer = diContainer;
                this.settings = settings;
            }


            public TButton Create(TMetadata param)
            {
                var gameObject = diContainer.InstantiatePrefab(settings.ChangeCharPartButtonPrefab);
                TButton bodyButton = diContainer.InstantiateComponent<TButton>(gameObject);
                ChangePartButtons.ChangePartButtonsExposed exposed = bodyButton.GetComponent<ChangePartButtons.ChangePartButtonsExposed>();
                bodyButton.IconImage = exposed.IconImage;
                bodyButton.SpinningLoadIcon = exposed.SpinningLoadIcon;
                bodyButton.BackgroundImage = exposed.BackgroundImage;
                bodyButton.Metadata = param;
                return bodyButton;
            }
        }

        [Inject]
        public void Construct(CharacterCreationManager characterCreationManager)
        {
            CharacterCreationManager = characterCreationManager;
            CharacterCreationManager.MetadataCreatedEvent += OnMetadataCreated;
        }

        protected abstract bool ValidateIfSelected();

        public override TMetadata Metadata
        {
            // Besides storing the value, this marks the button when the manager already has
            // metadata and this part matches it.
            protected internal set
            {
                base.Metadata = value;
                if (CharacterCreationManager != null &&
                    CharacterCreationManager.Metadata != null && ValidateIfSelected())
                {
                    MarkSelected();
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            CharacterCreationManager.ChangeComponent(Metadata);
            // Order matters here: ChangeComponent raises ObjectChangedEvent before this button
            // subscribes, so only the previous selection is cleared, not this one.
            MarkSelected();
        }

        private void MarkSelected()
        {
            BackgroundImage.SetActive(true);
            CharacterCreationManager.ObjectChangedEvent += OnChangedObject;
        }

        public void OnEnable()
        {
            if (CharacterCreationManager != null && CharacterCreationManager.Metadata != null && ValidateIfSelected())
            {
                MarkSelected();
            }
        }

        public void OnChangedObject(object sender, EventArgs e)
        {
            BackgroundImage.SetActive(false);
            CharacterCreationManager.ObjectChangedEvent -= OnChangedObject;
        }

        public void OnMetadataCreated(object sender, EventArgs e)
        {
            BackgroundImage.SetActive(ValidateIfSelected());
            // The handler subscribes even when the button is not selected, so the next change runs
            // OnChangedObject on buttons that were never highlighted as well.
            CharacterCreationManager.ObjectChangedEvent += OnChangedObject;
        }

        /// <summary>
        /// Removes both handlers so the manager no longer calls into this destroyed button.
        /// </summary>
        private void OnDestroy()
        {
            CharacterCreationManager.ObjectChangedEvent -= OnChangedObject;
            CharacterCreationManager.MetadataCreatedEvent -= OnMetadataCreated;
        }
    }
}
