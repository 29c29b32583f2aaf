/*
 * Builds the row of subworld buttons from the chain of connected SubWorldModels and keeps it in
 * step with the shared SubWorldPanelModel. RefreshView throws away every button, rebuilds them by
 * walking the chain from the initial subworld, then appends an add button when the rules allow one
 * more subworld. Dropping a dragged button moves it within the model's button list, relinks the
 * models in that new order and saves it. Deleting a button animates it out, then relinks and saves
 * the rest and cleans up text entries, word count and build points.
 */
using System;
using System.Linq;
using Commands;
using Database.Rules;
using RSG;
using TextManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Worlds.Interfaces;
using Worlds.Models;
using WorldEditing.UIElements.TopPanel;
using WorldEditing.WriteAsYouBuild;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class SubWorldListPanel : MonoBehaviour
    {
        public ReorderableList ReorderList;

        public GameObject SubworldScroll;

        private AddSubworldBtn addSubworldBtn;

        private AddSubworldBtn.Factory addSubWorldBtnFactory;

        private IChallengeProvider challengeProvider;

        /// <summary>
        /// Toggles the add button's interactivity during drags; it is created with no button, and
        /// RefreshView assigns one each time it creates an add button.
        /// </summary>
        private EnableDisableButtonCommand enableBtnCommand;
        private SubWorldPanelModel panelModel;

        private SelectSubWorldBtn.Factory subWorldBtnFactory;

        private ITextEntryManager textEntryManager;

        private WordCountController wordCount;
        private WriteAsYouBuildController writeAsYouBuildController;

        [Inject]
        private void Construct(SubWorldPanelModel panelModel, SelectSubWorldBtn.Factory subWorldBtnFactory,
            IChallengeProvider challengeProvider, IWorld world, ITextEntryManager textEntryManager,
            AddSubworldBtn.Factory addSubWorldBtnFactory, EnableDisableButtonCommand.Factory enableButtonFactory,
            WordCountController wordCount, [Inject(Optional = true)] WriteAsYouBuildController writeAsYouBuildController)
        {
            enableBtnCommand = enableButtonFactory.Create(null, false);
            this.panelModel = panelModel;
            this.subWorldBtnFactory = subWorldBtnFactory;
            this.addSubWorldBtnFactory = addSubWorldBtnFactory;
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
            this.wordCount = wordCount;
            this.panelModel.SubworldListRefreshEvent += OnSubworldListChange;
            this.panelModel.DeleteSubworldEvent += OnSubworldDelete;
            this.panelModel.RefreshViewUnsuppressed += OnRefreshViewUnsuppressed;
            this.writeAsYouBuildController = writeAsYouBuildController;
            world.WorldLoadedEvent += OnWorldLoaded;

            ReorderList.OnElementGrabbed.AddListener(OnElementGrabbed);
            ReorderList.OnElementDropped.AddListener(OnElementDropped);
        }

        public void OnWindowReady(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void OnWorldLoaded(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void OnDestroy()
        {
            ReorderList.OnElementGrabbed.RemoveAllListeners();
            ReorderList.OnElementDropped.RemoveAllListeners();
        }

        private void OnElementGrabbed(ReorderableList.ReorderableListEventStruct eventArg)
        {
            // The add button is disabled while an element is dragged and re-enabled on drop.
            enableBtnCommand.IsEnabling = false;
            enableBtnCommand.Execute();
            eventArg.SourceObject.GetComponent<SelectSubWorldBtn>().ArrowsVisible = false;
        }

        private void OnElementDropped(ReorderableList.ReorderableListEventStruct eventArg)
        {
            panelModel.StopReorder();
            enableBtnCommand.IsEnabling = true;
            enableBtnCommand.Execute();
            var subWorldBtn = eventArg.SourceObject.GetComponent<SelectSubWorldBtn>();
            subWorldBtn.ArrowsVisible = true;

            // Dropping in the same slot changes nothing, so the save and rebuild are skipped.
            if (eventArg.FromIndex != eventArg.ToIndex)
            {
                // Mirrors the drag in the model list, e.g. FromIndex 0 and ToIndex 2 on [A,B,C]
                // gives [B,C,A]; the models are then relinked in that order.
                panelModel.SubWorldBtnsList.RemoveAt(eventArg.FromIndex);
                panelModel.SubWorldBtnsList.Insert(eventArg.ToIndex, subWorldBtn);
                OrderAndDeleteSubworlds();
                // ConnectSubworldsByListPosition relinks the models before returning its save
                // promise, so this rebuild already follows the new chain without waiting for the
                // save.
                RefreshView();
            }
        }

        private IPromise OrderAndDeleteSubworlds()
        {
            return panelModel.ConnectSubworldsByListPosition(panelModel.SubworldModelsFromButtons);
        }

        private void OnSubworldDelete(object sender, int subWorldID)
        {
            // First throws if no button holds this ID.
            var subWorldBtn = panelModel.SubWorldBtnsList.First(btn => btn.Subworld.ID == subWorldID);
            // Read before the button is removed, because the build points are taken off only after
            // the animation and save finish.
            int deletedBpValue = subWorldBtn.Subworld.BuildPointValue;
            panelModel.SubWorldBtnsList.Remove(subWorldBtn);
            // After the shrink animation the remaining buttons are relinked and saved, unless a
            // required-delete phase is active, in which case that step resolves at once. Then the
            // deleted subworld's text entries and build points are dropped, and the new first and
            // last buttons lose their outer arrows.
            subWorldBtn.ShrinkDelete()
                .Then(() => !panelModel.IsInRequiredDeletePhase ? OrderAndDeleteSubworlds() : Promise.Resolved())
                .Then(() =>
                {
                    textEntryManager.RemoveEntries(x => x.SubWorldId == subWorldID);
                    wordCount.UpdateWordCount();
                    if (writeAsYouBuildController != null)
                    {
                        writeAsYouBuildController.RemoveBp(deletedBpValue, false);
                    }
                    panelModel.SubWorldBtnsList.First().HideLeftArrow();
                    panelModel.SubWorldBtnsList.Last().HideRightArrow();
                    panelModel.DispatchSubWorldDeleted();
                }).Catch(Debug.LogException);

            // Set without waiting for the promise chain above; the setter first saves pending
            // edits of the current selection.
            panelModel.SelectedSubWorld = null;
        }

        private void OnSubworldListChange(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void OnRefreshViewUnsuppressed(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // While the model suppresses refreshes, the current buttons stay; ending suppression
            // raises RefreshViewUnsuppressed, which calls back here.
            if (panelModel.SuppressRefreshView) return;
            
            for (int i = 0; i < panelModel.SubWorldBtnsList.Count; i++)
            {
                Destroy(panelModel.SubWorldBtnsList[i].gameObject);
            }

            panelModel.SubWorldBtnsList.Clear();

            // The rebuild starts from the model marked IsInitial; First throws if none is.
            AddSubWorldButton(panelModel.SubWorldList.First(x => x.IsInitial), null);

            if (addSubworldBtn != null)
            {
                Destroy(addSubworldBtn.gameObject);
            }

            // An add button appears when there is no challenge, when the challenge does not limit
            // construction, or when it has more chapters than subworlds, e.g. 3 chapters and 2
            // subworlds allows one more, 3 and 3 does not.
            if (challengeProvider.CurrentChallenge == null ||
                !challengeProvider.CurrentChallenge.Rules.LimitedConstruction ||
                challengeProvider.CurrentChallenge.Rules.Chapters.Count > panelModel.SubWorldList.Count)
            {
                addSubworldBtn = addSubWorldBtnFactory.Create();

                // The add button sits last in the scroll content, so the list ignores its last
                // item; without an add button every item is reorderable.
                ReorderList.IsLastItemIgnored = true;

                enableBtnCommand.Button = addSubworldBtn.GetComponent<Button>();
                addSubworldBtn.transform.SetParent(SubworldScroll.transform, false);

                // The add button's own ReorderableListElement is removed so it cannot be dragged;
                // the second check uses Unity's object truthiness on the found component.
                if (addSubworldBtn.GetComponent<ReorderableListElement>() is ReorderableListElement reorderableListElement
                    && reorderableListElement)
                {
                    Destroy(reorderableListElement);
                }
            }
            else ReorderList.IsLastItemIgnored = false;
        }

        /// <summary>
        /// Recursively appends one button per model, walking away from lastSubWorld, the model it
        /// came from. A model ends the walk if it has no links, or if it was reached from a
        /// neighbour and has only that one link; for A-B-C started at A, A and B continue and C
        /// stops.
        /// </summary>
        private void AddSubWorldButton(SubWorldModel subworld, SubWorldModel lastSubWorld)
        {
            bool isLastWorld = lastSubWorld != null && subworld.ConnectedSubWorlds.Count == 1 ||
                               subworld.ConnectedSubWorlds.Count == 0;

            // Positions follow walk order: 0 for the initial model, 1 for its neighbour, and so
            // on.
            subworld.OrderPosition = panelModel.SubWorldBtnsList.Count;
            var subWorldBtn = subWorldBtnFactory.Create(subworld, isLastWorld);
            panelModel.SubWorldBtnsList.Add(subWorldBtn);
            subWorldBtn.transform.SetParent(SubworldScroll.transform, false);

            if (isLastWorld) return;

            // Skipping lastSubWorld keeps the walk from going back the way it came.
            for (int i = 0; i < subworld.ConnectedSubWorlds.Count; i++)
                if (subworld.ConnectedSubWorlds[i] != lastSubWorld)
                    AddSubWorldButton(subworld.ConnectedSubWorlds[i], subworld);
        }
    }
}
