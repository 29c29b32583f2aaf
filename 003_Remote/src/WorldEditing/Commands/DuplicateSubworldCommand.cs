/*
 * Duplicates the selected subworld: it loads the source's content, adds a new subworld with a
 * numbered name, copies decorations and NPCs into it, and places it just after the source in the
 * order. Under limited-construction rules, the copy waits until the user deletes another subworld.
 * The work is chained as promises on the subworld panel model. The model's SuppressRefreshView
 * flag stays set for the whole run, and it is cleared on success, on failure or on cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using Database.Save;
using RSG;
using UI.BlockUI;
using Utils;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldEditing.UIElements.Subworld;
using Worlds;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace WorldEditing.Commands
{
    public class DuplicateSubworldCommand : IPromiseCommand
    {
        private readonly SubWorldRemoteBridge.Factory bridgeFactory;
        private readonly IChallengeProvider challengeProvider;
        private readonly SubWorldPanelModel subworldPanelModel;
        private readonly UIShieldManager uiShield;
        private readonly IWorld world;
        /// <summary>
        /// The subworld chosen when Execute ran, kept so that the deferred path through
        /// OnRequiredDeleted copies the same one.
        /// </summary>
        private SubWorldModel subWorldToCopy;

        [Inject]
        public DuplicateSubworldCommand(SubWorldPanelModel subworldPanelModel, IWorld world, UIShieldManager uiShield,
            IChallengeProvider challengeProvider, SubWorldRemoteBridge.Factory bridgeFactory)
        {
            this.subworldPanelModel = subworldPanelModel;
            this.world = world;
            this.uiShield = uiShield;
            this.challengeProvider = challengeProvider;
            this.bridgeFactory = bridgeFactory;
        }

        public IPromise Execute()
        {
            // Refreshes are held off until the whole chain ends, and ApplyContentToModel writes
            // the open subworld's current content into its model first.
            subworldPanelModel.SuppressRefreshView = true;
            world.ActiveSubWorld.ApplyContentToModel();
            subWorldToCopy = subworldPanelModel.SelectedSubWorld;

            // With limited construction the copy can't be added yet, so the user is put into a
            // required-delete phase and the command listens for how it ends.
            if (challengeProvider.CurrentChallenge.Rules.LimitedConstruction)
            {
                subworldPanelModel.DispatchRequireDelete();
                subworldPanelModel.SubWorldDeletedEvent += OnRequiredDeleted;
                subworldPanelModel.CancelRequireDeleteEvent += OnCancelRequireDelete;
                // This resolves at once, before any copy exists; the real duplication starts later
                // from OnRequiredDeleted.
                return PromiseUtil.Resolve();
            }

            return DuplicateSubworld();
        }

        /// <summary>
        /// The user backed out of deleting, so both handlers are removed and refreshes are allowed
        /// again without copying.
        /// </summary>
        private void OnCancelRequireDelete(object sender, EventArgs e)
        {
            subworldPanelModel.SubWorldDeletedEvent -= OnRequiredDeleted;
            subworldPanelModel.CancelRequireDeleteEvent -= OnCancelRequireDelete;
            subworldPanelModel.SuppressRefreshView = false;
        }

        /// <summary>
        /// Both handlers are removed before copying, so a later deletion does not start a second
        /// copy.
        /// </summary>
        private void OnRequiredDeleted(object sender, EventArgs e)
        {
            subworldPanelModel.SubWorldDeletedEvent -= OnRequiredDeleted;
            subworldPanelModel.CancelRequireDeleteEvent -= OnCancelRequireDelete;
            DuplicateSubworld();
        }

        /// <summary>
        /// Blocks the UI for the whole chain; the last success step and the Catch both unblock it
        /// and reset the panel flags.
        /// </summary>
        private IPromise DuplicateSubworld()
        {
            uiShield.BlockUi(true);

            // The bridge for the source subworld loads its content, so LoadedData is filled before
            // CopySubWorldData reads it.
            var bridge = bridgeFactory.Create(subWorldToCopy);

            return subworldPanelModel.UpdateSubworldIfNecessary()
                .Then(() => bridge.LoadContent(false))
                .Then(() =>
                {
                    // Picks a free name of the form "base (n)", for example "Castle (2)" gives
                    // base "Castle" and n starts at 2; since "Castle (2)" exists, n rises to 3,
                    // giving "Castle (3)" if that name is free.
                    var copyNum = 1;
                    var subWorldName = subWorldToCopy.Name;
                    // Matches a trailing space, a parenthesised number and the end of the name,
                    // such as " (2)".
                    var regex = new Regex(@"\s\(\d+\)$");
                    var match = regex.Match(subWorldToCopy.Name);
                    if (match.Success)
                    {
                        int.TryParse(match.ToString().Trim(' ', '(', ')'), out copyNum);
                        subWorldName = subWorldToCopy.Name.Replace(match.ToString(), "");
                    }

                    // Raises the number until no button's subworld has that name.
                    while (subworldPanelModel.SubworldModelsFromButtons
                        .FindIndex(subWorld => subWorld.Name == $"{subWorldName} ({copyNum})") != -1)
                    {
                        copyNum++;
                    }

                    ChapterRules challengeRules = new ChapterRules
                    {
                        DefaultName = $"{subWorldName} ({copyNum})", 
                        EnvironmentId = subWorldToCopy.EnvironmentId
                    };
                    // Adds the new subworld with the source's environment and light style; the
                    // list passed holds only the last entry of SubWorldList.
                    return subworldPanelModel.AddSubWorld(challengeRules,
                        new List<SubWorldModel> { subworldPanelModel.SubWorldList.Last() },
                        subWorldToCopy.LightStyle, false);
                })
                .Then(() =>
                {
                    // This step treats SelectedSubWorld as the new subworld, and it gets its own
                    // copies of the source's objects.
                    subworldPanelModel.SelectedSubWorld.LoadedData = CopySubWorldData(subWorldToCopy.LoadedData);

                    var newSubworldModels = subworldPanelModel.SubworldModelsFromButtons;
                    // Puts the copy right after the source: a source at position 2 puts the copy
                    // at index 3, and a position past the list's end adds it at the end.
                    if (subWorldToCopy.OrderPosition >= newSubworldModels.Count)
                    {
                        newSubworldModels.Add(subworldPanelModel.SelectedSubWorld);
                    }
                    else
                    {
                        newSubworldModels.Insert(subWorldToCopy.OrderPosition + 1, subworldPanelModel.SelectedSubWorld);
                    }

                    // The subworlds are linked again in the order of this list, so the copy's
                    // place takes effect.
                    return subworldPanelModel.ConnectSubworldsByListPosition(newSubworldModels);
                })
                .Then(() => subworldPanelModel.UpdateCurrentSubWorld())
                .Then(() =>
                {
                    uiShield.UnblockUi(true);
                    subworldPanelModel.IsInRequiredDeletePhase = false;
                    subworldPanelModel.SuppressRefreshView = false;
                }).Catch(exception =>
                {
                    subworldPanelModel.IsInRequiredDeletePhase = false;
                    subworldPanelModel.SuppressRefreshView = false;
                    uiShield.UnblockUi(true);
                    UnityEngine.Debug.LogException(exception);
                });
        }

        /// <summary>
        /// Builds a new SubWorldData holding copies of the origin's decorations and NPCs, made with
        /// each model's copy constructor.
        /// </summary>
        private SubWorldData CopySubWorldData(SubWorldData originContent)
        {
            var subWorld = new SubWorldData();

            // Null decoration entries are skipped; NPC entries are copied without such a filter.
            foreach (DecorationObjectModel instance in originContent.DecorationObjectInstances.Where(x => x != null))
            {
                subWorld.DecorationObjectInstances.Add(new DecorationObjectModel(instance));
            }

            foreach (NPCObjectModel npc in originContent.NPCInstances)
            {
                subWorld.NPCInstances.Add(new NPCObjectModel(npc));
            }

            return subWorld;
        }
    }
}
