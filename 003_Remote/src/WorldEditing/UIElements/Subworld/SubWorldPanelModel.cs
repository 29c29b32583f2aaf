/*
 * Holds the state shared by the subworld panels: the selected subworld, the button views in
 * display order, and flags for a pending reload of the active subworld and for a required-delete
 * phase. Views call its methods, which update the models, save through the remote bridges and
 * raise the events other views listen to. Name and light-style edits on the selected subworld are
 * saved lazily: a snapshot taken on selection is compared with the model, and
 * UpdateSubworldIfNecessary saves only when they differ, which also runs whenever the selection
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using RSG;
using UnityEngine;
using Utils;
using Worlds;
using Worlds.Data;
using Worlds.Interfaces;
using Worlds.Models;

namespace WorldEditing.UIElements.Subworld
{
    public class SubWorldPanelModel
    {
        private readonly SubWorldRemoteBridge.Factory subWorldRemoteFactory;
        private readonly IWorld world;
        private readonly IWorldRemoteBridge worldRemoteBridge;

        /// <summary>
        /// Button views in on-screen order; reordering and deletion edit this list and then relink
        /// the models from it.
        /// </summary>
        public readonly List<SelectSubWorldBtn> SubWorldBtnsList = new List<SelectSubWorldBtn>();

        /// <summary>
        /// Set when a save, reorder or added neighbour affects the active subworld; the close
        /// handlers reload that subworld and clear the flag.
        /// </summary>
        public bool ActiveSubworldNeedsReloading;

        /// <summary>
        /// Snapshot of the selected subworld's name and light style as last selected or saved; as a
        /// struct field its members are assigned in place.
        /// </summary>
        private SubworldModelComparer comparerObject;

        public bool IsInRequiredDeletePhase;

        private bool isReordering;

        private SubWorldModel selectedSubWorld;

        private bool suppressRefreshView;

        public SubWorldPanelModel(IWorldRemoteBridge worldRemoteBridge, IWorld world,
            SubWorldRemoteBridge.Factory subWorldRemoteFactory)
        {
            this.worldRemoteBridge = worldRemoteBridge;
            this.world = world;
            this.subWorldRemoteFactory = subWorldRemoteFactory;

            SelectedSubWorld = world.SubWorlds.FirstOrDefault(x => world.ActiveSubWorld.ID == x.ID);
        }

        public List<SubWorldModel> SubworldModelsFromButtons => 
            SubWorldBtnsList.Select(t => t.Subworld).ToList();

        /// <summary>
        /// A fresh copy on each call, so callers can change it without touching world.SubWorlds.
        /// </summary>
        public List<SubWorldModel> SubWorldList => new List<SubWorldModel>(world.SubWorlds.ToList());

        public SubWorldModel SelectedSubWorld
        {
            get { return selectedSubWorld; }
            set
            {
                // Saves pending edits of the outgoing selection before the snapshot is retaken for
                // the new one.
                UpdateSubworldIfNecessary();

                if (value != null)
                {
                    comparerObject.LightStyle = value.LightStyle;
                    comparerObject.Name = value.Name;
                }

                selectedSubWorld = value;
                SelectedSubworldChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool SuppressRefreshView
        {
            get { return suppressRefreshView;}
            set
            {
                // Fires only on a change from true to false; setting false while already false
                // raises nothing.
                var refresh = !value && suppressRefreshView;
                suppressRefreshView = value;
                if (refresh)
                    RefreshViewUnsuppressed?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler RefreshViewUnsuppressed;


        public event EventHandler<Events.EventArgs<SelectSubWorldBtn>> InitReorderEvent;

        public event EventHandler StopReorderEvent;

        public void InitReorder(SelectSubWorldBtn reorderBtn)
        {
            // A second call while reordering acts as a toggle and ends the reorder.
            if (isReordering)
            {
                StopReorder();
                return;
            }

            isReordering = true;
            InitReorderEvent?.Invoke(this, new Events.EventArgs<SelectSubWorldBtn>(reorderBtn));
        }

        public void StopReorder()
        {
            isReordering = false;
            StopReorderEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual IPromise UpdateSubworldIfNecessary()
        {
            // With no selection, or with name and light style both equal to the snapshot, nothing
            // is saved and a resolved promise is returned.
            if (SelectedSubWorld == null ||
                (SelectedSubWorld.LightStyle == comparerObject.LightStyle &&
                 SelectedSubWorld.Name == comparerObject.Name))
                return PromiseUtil.Resolve();

            var updateAsyncCall = UpdateCurrentSubWorld();

            // The snapshot is updated as soon as the save starts, so a repeat call before it
            // finishes does not save again.
            comparerObject.LightStyle = SelectedSubWorld.LightStyle;
            comparerObject.Name = SelectedSubWorld.Name;

            return updateAsyncCall;
        }

        public event EventHandler RequireDeleteEvent;

        public void DispatchRequireDelete()
        {
            IsInRequiredDeletePhase = true;
            RequireDeleteEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler AccessCurrentSubworldEvent;

        public void AccessCurrentSubworld()
        {
            AccessCurrentSubworldEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CancelRequireDeleteEvent;

        public void DispatchCancelRequireDelete()
        {
            IsInRequiredDeletePhase = false;
            CancelRequireDeleteEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SubWorldDeletedEvent;

        public void DispatchSubWorldDeleted()
        {
            IsInRequiredDeletePhase = false;
            SubWorldDeletedEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SubworldListRefreshEvent;

        internal event EventHandler<int> DeleteSubworldEvent;

        public IPromise UpdateCurrentSubWorld()
        {
            if (SelectedSubWorld == null) return PromiseUtil.Resolve();

            // Editing the active subworld leaves the loaded one stale, so it is marked for reload.
            if (SelectedSubWorld.ID == world.ActiveSubWorld.ID)
            {
                ActiveSubworldNeedsReloading = true;
            }

            // The list refresh event fires only after the save resolves.
            return subWorldRemoteFactory.Create(selectedSubWorld).Save(false).Then(() =>
            {
                SubworldListRefreshEvent?.Invoke(this, EventArgs.Empty);
            }).Catch(Debug.LogException);
        }

        public event EventHandler ReorderCompletedEvent;

        /// <summary>
        /// Relinks the given models into a simple chain in list order and saves it, for reorders
        /// and deletions alike. For [A,B,C] the result is A linked to B, B to A and C, C to B, with
        /// positions 0, 1 and 2.
        /// </summary>
        public IPromise ConnectSubworldsByListPosition(List<SubWorldModel> subWorldModels)
        {
            for (int i = 0; i < subWorldModels.Count; i++)
            {
                SubWorldModel subWorld = subWorldModels[i];
                subWorld.OrderPosition = i;
                subWorld.IsInitial = false;
                subWorld.ConnectedSubWorlds.Clear();

                if (i > 0)
                {
                    subWorld.ConnectedSubWorlds.Add(subWorldModels[i - 1]);
                }
                if (i < subWorldModels.Count - 1)
                {
                    subWorld.ConnectedSubWorlds.Add(subWorldModels[i + 1]);
                }
            }
            // Raised before IsInitial is set on the first model, so handlers see the new positions
            // while every IsInitial is still false.
            ReorderCompletedEvent?.Invoke(this, EventArgs.Empty);

            // Expects a non-empty list, since index 0 is read here.
            subWorldModels[0].IsInitial = true;
            ActiveSubworldNeedsReloading = true;

            return worldRemoteBridge.OrderAndDeleteSubworlds(subWorldModels);
        }

        public IPromise AddSubWorld(ChapterRules chapterRules, IList<SubWorldModel> connectedSubWorlds = null,
            LightStyle lightStyle = LightStyle.Day, bool isDispatchingEvent = true)
        {
            return worldRemoteBridge.AddSubWorld(chapterRules, false, connectedSubWorlds)
                .Then(subWorldModel =>
                {
                    subWorldModel.LightStyle = lightStyle;
                    // The new subworld takes the next position after the existing buttons, e.g. 3
                    // buttons give position 3.
                    subWorldModel.OrderPosition = this.SubWorldBtnsList.Count;
                    // Selecting it also saves any pending edits of the previous selection.
                    this.SelectedSubWorld = subWorldModel;

                    // A new neighbour changes the active subworld's links, so that one is marked
                    // for reload.
                    if (SelectedSubWorld.ConnectedSubWorlds.Any(x => x.ID == world.ActiveSubWorld.ID))
                    {
                        ActiveSubworldNeedsReloading = true;
                    }
                    if (isDispatchingEvent)
                    {
                        SubworldListRefreshEvent?.Invoke(this, EventArgs.Empty);
                    }
                }).Catch(Debug.LogException);
        }

        public void DeleteSubworld(int subWorldID)
        {
            // Only raises the event; listeners carry out the removal.
            DeleteSubworldEvent?.Invoke(this, subWorldID);
        }

        public event EventHandler SelectedSubworldChangedEvent;

        private struct SubworldModelComparer
        {
            public string Name;
            public LightStyle LightStyle;
        }
    }
}
