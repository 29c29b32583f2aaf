/*
 * Closing this window, by its confirm button or its own close, ends any pending required-delete
 * phase and saves unsaved name or light-style edits of the selected subworld. If the model then
 * says the active subworld is stale, it reselects and reloads that subworld.
 */
using System;
using System.Linq;
using UI.Behaviors;
using UI.UIElements.Buttons;
using UnityEngine;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class SingleSubWorldChallengePanel : MonoBehaviour
    {
        [SerializeField]
        private BaseUIWindow baseUiWindow;

        [SerializeField]
        private ConfirmButton confirmButton;

        private SubWorldPanelModel model;

        private IWorld world;

        [Inject]
        private void Construct(IWorld world, SubWorldPanelModel model)
        {
            this.world = world;
            this.model = model;

            confirmButton.ConfirmEvent += OnSubworldPanelClosed;
            baseUiWindow.WindowClosed += OnSubworldPanelClosed;
        }

        private void OnSubworldPanelClosed(object sender, EventArgs e)
        {
            model.DispatchCancelRequireDelete();
            model.UpdateSubworldIfNecessary().Then(() =>
            {
                // The flag is set when a save, reorder or added neighbour touched the active
                // subworld, and it is cleared here before the reload.
                if (!model.ActiveSubworldNeedsReloading) return;

                model.SelectedSubWorld = world.SubWorlds.First(x => x.ID == world.ActiveSubWorld.ID);
                model.ActiveSubworldNeedsReloading = false;
                world.ReloadActiveSubWorld();
            }).Catch(Debug.LogException);
        }
        
        public class Factory : PlaceholderFactory<SingleSubWorldChallengePanel> { }
    }
}
