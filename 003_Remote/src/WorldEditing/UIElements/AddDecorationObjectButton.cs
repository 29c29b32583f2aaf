/*
 * Turns a click on a decoration catalogue button into a new decoration object in the active
 * sub-world. If a newly created object with text is selected, OnPointerClick first shows a yes/no
 * popup and continues only when its promise resolves. AddDecorationObject runs the pre-creation
 * command and adds the object. After the add succeeds, it records the button in the recently used
 * panel, may change the zoom, hides the current window, and selects and highlights the new object.
 * CustomFactory builds these buttons from the configured prefab and then assigns their metadata.
 */
using Database.Metadata;
using Events;
using Installers;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using WorldObject.DecorationObject;
using I2.Loc;
using Isometric;
using RSG;
using UnityEngine.UI;
using WorldEditing.Models;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.UIElements
{
    public class AddDecorationObjectButton : AddWorldEditObjectButtons<DecorationObjectMetadata>, IPointerClickHandler
    {
        /// <summary>
        /// The "IsoObject" id picks the decoration recently used panel, not the NPC one.
        /// </summary>
        [Inject(Id = "IsoObject")]
        private RecentlyUsedDecorationObjectPanel recentlyUsedPanel;
        [Inject]
        private WEStateModel weStateModel;
        [Inject]
        private PreUserObjectCreationCommand preUserObjectCreation;
        [Inject]
        private ZoomManager zoomManager;
        [Inject]
        private IWorld World { get; set; }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!weStateModel.IsNewObjectWithTextSelected())
            {
                AddDecorationObject();
                return;
            }
            var noTextPopup =
                UIManager.ShowYesNoPopup(
                    LocalizationManager.GetTranslation("deleteWithText"));
            // Confirming resolves the promise and runs AddDecorationObject. A deny rejects it with
            // UserDenyException, which is treated as a plain cancel and not logged; any other
            // error is logged.
            noTextPopup.Then(AddDecorationObject).Catch(error =>
            {
                if (!(error is UserDenyException))
                {
                    Debug.LogException(error);
                }
            });
        }

        public void AddDecorationObject()
        {
            // When the pre-creation command returns false, nothing is added and the window and
            // selection stay as they were.
            if (!preUserObjectCreation.Execute(Metadata))
            {
                return;
            }
            World.ActiveSubWorld.AddDecorationObject(Metadata).Then(decorationObject =>
            {
                // The sprite of the first child's Image is reused as the icon of the recently used
                // entry.
                var image = transform.GetChild(0).GetComponent<Image>();
                recentlyUsedPanel.AddItem(Metadata, image.sprite);
                // Tall sprites trigger a zoom change. For example, a height of 32 calls
                // GoAtZoom(1), while a height of exactly 20 leaves the zoom alone.
                if (decorationObject.SpriteHeight > 20)
                {
                    zoomManager.GoAtZoom(1);
                }
                UIManager.HideWindow();
                weStateModel.SelectedObject = decorationObject;
                weStateModel.SelectedObject.HighlightObject();
            }).Catch(Debug.LogException);
        }

        public class CustomFactory : IFactory<DecorationObjectMetadata, AddDecorationObjectButton>
        {
            private readonly DiContainer diContainer;
            private readonly WorldEditingInstaller.Settings settings;

            public CustomFactory(DiContainer diContainer, WorldEditingInstaller.Settings settings)
            {
                this.diContainer = diContainer;
                this.settings = settings;
            }

            public AddDecorationObjectButton Create(DecorationObjectMetadata param)
            {
                AddDecorationObjectButton instance =
                    diContainer.InstantiatePrefabForComponent<AddDecorationObjectButton>(
                        settings.AddIsoObjectButtonPrefab);

                // Metadata is set after the container has instantiated and injected the prefab,
                // because the price setter in the base class reads the injected challenge
                // provider.
                instance.Metadata = param;
                return instance;
            }
        }
    }
}
