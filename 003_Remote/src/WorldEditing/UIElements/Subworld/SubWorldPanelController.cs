/*
 * Drives the subworld window: on open it selects the active subworld and starts watching other
 * windows, dimming itself while another one is shown. Switching to the selected subworld saves
 * pending edits, switches the world and hides the window. Closing saves pending edits and reloads
 * the active subworld if the model marked it stale. It also shows a one-time reorder explanation
 * and adds new subworlds linked to the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using I2.Loc;
using UI;
using UI.Behaviors;
using UI.UIElements.Popup;
using UnityEngine;
using Worlds.Data;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class SubWorldPanelController : MonoBehaviour
    {
        public BaseUIWindow BaseWindow;
        public CanvasGroup CanvasGroup;

        private SubWorldPanelModel model;

        public SubWorldListPanel SubWorldListPanel;

        private IUIManager uiManager;
        private IWorld world;

        private bool shouldExplainReorder = true;

        [Inject]
        private void Construct(IWorld world, SubWorldPanelModel model, IUIManager uiManager)
        {
            this.model = model;
            this.world = world;
            this.uiManager = uiManager;

            BaseWindow.WindowClosed += OnSubworldPanelClosed;
            BaseWindow.WindowReady += OnSubworldPanelOpened;
            this.model.InitReorderEvent += OnInitReorder;
            this.model.AccessCurrentSubworldEvent += OnAccessCurrentSubworld;
            // The list panel rebuilds its buttons when the window is ready, so it hooks the same
            // event.
            BaseWindow.WindowReady += SubWorldListPanel.OnWindowReady;
        }

        private void OnSubworldPanelOpened(object sender, EventArgs e)
        {
            model.SelectedSubWorld = world.SubWorlds.First(x => x.ID == world.ActiveSubWorld.ID);
            uiManager.WindowShowedEvent += OnWindowShowed;
            uiManager.WindowHiddenEvent += OnWindowHidden;
        }

        private void OnAccessCurrentSubworld(object sender, EventArgs e)
        {
            if (model.SelectedSubWorld == null) return;

            // When the selection is already the active subworld there is nothing to switch, so the
            // window is only hidden.
            if (model.SelectedSubWorld.ID == world.ActiveSubWorld.ID)
            {
                uiManager.HideWindow(BaseWindow);
                return;
            }

            // The close handler is detached during the switch so hiding the window afterwards
            // cannot run its save-and-reload path; it is attached again once the window is hidden.
            BaseWindow.WindowClosed -= OnSubworldPanelClosed;
            model.UpdateSubworldIfNecessary()
                .Then(() => world.SwitchSubWorld(model.SelectedSubWorld.ID))
                .Then(() =>
                {
                    uiManager.HideWindow(BaseWindow);
                    BaseWindow.WindowClosed += OnSubworldPanelClosed;
                }).Catch(Debug.LogException);
        }

        private void OnInitReorder(object sender, Events.EventArgs<SelectSubWorldBtn> e)
        {
            // Unsubscribing here, together with the flag, limits the explanation popup to the
            // first reorder this controller sees.
            model.InitReorderEvent -= OnInitReorder;
            
            if (shouldExplainReorder)
            {
                shouldExplainReorder = false;
                uiManager.ShowSmallBearPopUp(LocalizationManager.GetTranslation("Explanation_reorder_worlds"),
                    BearPopUp.BearType.SmallBuilder);
            }
        }

        private void OnSubworldPanelClosed(object sender, EventArgs e)
        {
            uiManager.WindowShowedEvent -= OnWindowShowed;
            uiManager.WindowHiddenEvent -= OnWindowHidden;
            model.DispatchCancelRequireDelete();
            model.UpdateSubworldIfNecessary().Then(() =>
            {
                if (!model.ActiveSubworldNeedsReloading) return;

                model.SelectedSubWorld = world.SubWorlds.First(x => x.ID == world.ActiveSubWorld.ID);
                model.ActiveSubworldNeedsReloading = false;
                world.ReloadActiveSubWorld();
            }).Catch(Debug.LogException);
        }

        private void Enable(bool isEnabled)
        {
            // With another window on top, this one stays visible at 80% alpha but takes no input.
            CanvasGroup.alpha = isEnabled ? 1 : 0.8f;
            CanvasGroup.interactable = isEnabled;
            CanvasGroup.blocksRaycasts = isEnabled;
        }

        private void OnDestroy()
        {
            uiManager.WindowShowedEvent -= OnWindowShowed;
            uiManager.WindowHiddenEvent -= OnWindowHidden;
        }

        private void OnWindowHidden(object sender, Events.EventArgs<BaseUIWindow> e)
        {
            // Events about this window itself are ignored; any other window hiding re-enables the
            // panel.
            if (e.Content == BaseWindow) return;
            Enable(true);
        }

        private void OnWindowShowed(object sender, Events.EventArgs<BaseUIWindow> e)
        {
            if (e.Content == BaseWindow)
            {
                Enable(true);
                // Each time this window shows, the selection is reset to the active subworld.
                model.SelectedSubWorld = world.SubWorlds.First(x => x.ID == world.ActiveSubWorld.ID);
            }
            else Enable(false);
        }

        public void AddSubWorld()
        {
            var chapterRules = new ChapterRules
            {
                DefaultName = LocalizationManager.GetTranslation("New_subworld_name"),
                EnvironmentId = -1
            };
            
            // Pending edits are saved first; the new subworld is then linked only to the last
            // model of the world's subworld list, and the list refresh event is raised.
            model.UpdateSubworldIfNecessary().Then(() => model.AddSubWorld(chapterRules, new List<SubWorldModel>
            {
                model.SubWorldList.Last()
            }, LightStyle.Day, true));
        }

        public class Factory : PlaceholderFactory<SubWorldPanelController> { }
    }
}
