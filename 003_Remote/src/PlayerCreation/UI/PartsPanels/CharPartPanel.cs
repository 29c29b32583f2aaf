/*
 * Generic scrolling panel of buttons for one character part metadata type. Construct stores the
 * no-part button factory. Unless isFiltered is injected as false, it also limits the list to
 * metadata flagged IsPlayCharGear. Start generates the metadata buttons, takes the controller's
 * scroll occlusion, enables the scroll event, and then adds the no-part button. Each enable starts
 * a coroutine that loads the icons currently visible. CustomFactory instantiates the shared
 * CharPartPanelPrefab and adds the concrete panel component to it.
 */
using Database.Metadata;
using JetBrains.Annotations;
using PlayerCreation.UI.ChangePartButtons;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using Zenject;
using TMPro;
using Utils;

namespace PlayerCreation.UI.PartsPanels
{
    public class CharPartPanel<TMetadata> : MetadataButtonPanel<TMetadata> where TMetadata : CharacterObjectMetadata
    {
        private NoPartButton<TMetadata>.Factory noFactory;

        [Inject]
        public void Construct(
            FilterableList<TMetadata> filterableList,
            NoPartButton<TMetadata>.Factory noFactory,
            [InjectOptional] bool isFiltered = true)
        {
            this.noFactory = noFactory;
            if (isFiltered)
            {
                // Only metadata marked as player-character gear remains in the list while
                // filtering is on.
                filterableList.AddFilter(x => x.IsPlayCharGear);
            }
        }

        public void Start()
        {
            GenerateButtons();
            scrollRectOcclusion = WorldMetaButtonPanelController.RectOcclusion;
            ActivateScrollEvent(true);

            //Add No Part button
            var noButton = noFactory.Create();
            // The no-part button is added after the generated buttons.
            WorldMetaButtonPanelController.AddButton(noButton.transform);
        }

        public void OnEnable()
        {
            // Runs on every enable, so reopening the panel loads icons that have become visible.
            StartCoroutine(LoadVisibleIcons());
        }

        public class CustomFactory<TPanel> : IFactory<TPanel> where TPanel : CharPartPanel<TMetadata>
        {
            private readonly DiContainer diContainer;
            private readonly Installers.PlayerCreationInstaller.Settings settings;

            [Inject]
            public CustomFactory(DiContainer diContainer, Installers.PlayerCreationInstaller.Settings settings)
            {
                this.diContainer = diContainer;
                this.settings = settings;
            }

            public TPanel Create()
            {
                var panelObject = diContainer.InstantiatePrefab(settings.CharPartPanelPrefab);
                return diContainer.InstantiateComponent<TPanel>(panelObject);
            }
        }
    }
}
