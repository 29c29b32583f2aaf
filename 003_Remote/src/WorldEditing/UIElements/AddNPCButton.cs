/*
 * Adds an NPC to the active sub-world when the button is clicked, or a decoration object when the
 * metadata is decoration metadata. The click path matches the decoration button: a yes/no popup
 * guards against replacing a newly created object with text, and a deny is swallowed. AddNPC runs
 * the pre-creation command and then branches on the runtime type of Metadata. Both branches record
 * the entry in the NPC recently used panel, hide the window, and select and highlight the result.
 * CustomFactory instantiates the NPC button prefab and assigns the metadata afterwards.
 */
using Database.Metadata;
using Events;
using Installers;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using WorldEditing.UIElements.TopPanel;
using WorldObject.NPCObject;
using I2.Loc;
using Isometric;
using RSG;
using UnityEngine.UI;
using Worlds.Interfaces;
using WorldEditing.Models;
using Zenject;

namespace WorldEditing.UIElements
{
    public class AddNPCButton : AddWorldEditObjectButtons<INPCMetadata>, IPointerClickHandler
    {
        /// <summary>
        /// The "NPC" id picks the NPC recently used panel, which also receives the decorations
        /// added through this button.
        /// </summary>
        [Inject(Id = "NPC")]
        private RecentlyUsedNPCPanel recentlyUsedPanel;
        [Inject]
        private WordCountController wordCountController;
        [Inject]
        private IWorld world;
        [Inject]
        private WEStateModel weStateModel;
        [Inject]
        private PreUserObjectCreationCommand preUserObjectCreation;
        [Inject]
        private ZoomManager zoomManager;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!weStateModel.IsNewObjectWithTextSelected())
            {
                AddNPC();
                return;
            }
            var noTextPopup =
                UIManager.ShowYesNoPopup(
                    LocalizationManager.GetTranslation("deleteWithText"));
            // Confirming runs AddNPC. A UserDenyException rejection is a normal cancel and is not
            // logged.
            noTextPopup.Then(AddNPC).Catch(error =>
            {
                if (!(error is UserDenyException))
                {
                    Debug.LogException(error);
                }
            });
        }

        public void AddNPC()
        {
            // A false result from the pre-creation command stops both the NPC path and the
            // decoration path.
            if (!preUserObjectCreation.Execute(Metadata))
            {
                return;
            }
            // Metadata is typed as INPCMetadata, so a DecorationObjectMetadata arriving here is
            // routed to the decoration path instead of AddNPC.
            var decoration = Metadata as DecorationObjectMetadata;
            if (decoration != null)
            {
                AddDecorationAsNPC(decoration);
                return;
            }
            // This is reached only when Metadata is not a DecorationObjectMetadata; it is passed
            // on as an NPCMetadata cast.
            world.ActiveSubWorld.AddNPC(Metadata as NPCMetadata).Then(npc =>
            {
                var image = transform.GetChild(0).GetComponent<Image>();
                recentlyUsedPanel.AddItem(Metadata, image.sprite);
                UIManager.HideWindow();
                weStateModel.SelectedObject = npc;
                npc.HighlightObject();
            }).Catch(Debug.LogException);
        }

        /// <summary>
        /// Follows the same steps as AddDecorationObjectButton.AddDecorationObject, except that the
        /// entry goes to the NPC recently used panel. Sprites taller than 20 still switch to zoom
        /// 1.
        /// </summary>
        private void AddDecorationAsNPC(DecorationObjectMetadata metadata)
        {
            world.ActiveSubWorld.AddDecorationObject(metadata).Then(decorationObject =>
            {
                var image = transform.GetChild(0).GetComponent<Image>();
                recentlyUsedPanel.AddItem(metadata, image.sprite);
                if (decorationObject.SpriteHeight > 20)
                {
                    zoomManager.GoAtZoom(1);
                }
                UIManager.HideWindow();
                weStateModel.SelectedObject = decorationObject;
                weStateModel.SelectedObject.HighlightObject();
            }).Catch(Debug.LogException);
        }

        public class CustomFactory : IFactory<INPCMetadata, AddNPCButton>
        {
            private readonly DiContainer diContainer;
            private readonly WorldEditingInstaller.Settings settings;

            public CustomFactory(DiContainer diContainer, WorldEditingInstaller.Settings settings)
            {
                this.diContainer = diContainer;
                this.settings = settings;
            }

            public AddNPCButton Create(INPCMetadata param)
            {
                AddNPCButton instance =
                    diContainer.InstantiatePrefabForComponent<AddNPCButton>(
                        settings.AddNPCButtonPrefab);

                // Assigned after instantiation so that the injected challenge provider already
                // exists when the base Metadata setter updates the price display.
                instance.Metadata = param;
                return instance;
            }
        }
    }
}
