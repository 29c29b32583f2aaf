/*
 * Button that opens the subworld panel. When the current challenge allows several subworlds it
 * uses the multi-subworld panel; otherwise it uses the single-subworld challenge panel. Construct
 * wires the world events according to the challenge rules. With subworlds allowed, the 1-based
 * index of the active subworld and a needs-revision marker are refreshed whenever the world loads
 * or the active subworld changes. Without them, both widgets are hidden. When a loaded world's
 * version is below 1.2, the whole button is deactivated. OnDestroy removes every handler,
 * including the ones Construct may never have added, which is harmless for C# events.
 */
using System;
using System.Linq;
using Database.Rules;
using DG.Tweening;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using WorldEditing.Commands;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class OpenSubworldPanelBtn : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private GameObject needRevisionIndicator;
        /// <summary>
        /// The serialized field was renamed, and FormerlySerializedAs keeps values already saved
        /// under the old name.
        /// </summary>
        [SerializeField] [FormerlySerializedAs("NumberField")] private TextMeshProUGUI subworldIndexField;

        private IChallengeProvider challengeProvider;
        private OpenSingleSubWorldChallengePanelCommand openSingleSubworldPanelCommand;
        private OpenSubworldPanelCommand openSubworldPanelCommand;
        private ITextEntryManager textEntryManager;
        private IWorld world;

        [Inject]
        private void Construct(IWorld world, ITextEntryManager textEntryManager,
            OpenSubworldPanelCommand openSubworldPanelCommand,
            IChallengeProvider challengeProvider,
            OpenSingleSubWorldChallengePanelCommand openSingleSubworldPanelCommand)
        {
            this.world = world;
            this.openSubworldPanelCommand = openSubworldPanelCommand;
            this.openSingleSubworldPanelCommand = openSingleSubworldPanelCommand;
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;

            // Added whatever the rules say, so the version check runs on every world load.
            world.WorldLoadedEvent += OnWorldLoaded;

            // The rules are read once at injection; the index and revision wiring is not redone if
            // the challenge changes later.
            if (challengeProvider.CurrentChallenge.Rules.SubWorldsAllowed)
            {
                world.WorldLoadedEvent += OnSubworldIndexNeedsChange;
                world.SwitchSubworldEvent += OnSubworldIndexNeedsChange;
            }
            else
            {
                subworldIndexField.gameObject.SetActive(false);
                needRevisionIndicator.SetActive(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The rule is read again on each click, so the choice of command follows the current
            // challenge.
            if (challengeProvider.CurrentChallenge.Rules.SubWorldsAllowed)
            {
                openSubworldPanelCommand.Execute();
            }
            else
            {
                openSingleSubworldPanelCommand.Execute();
            }
        }

        private void OnWorldLoaded(object sender, EventArgs eventArgs)
        {
            if (world.Version < 1.2f)
                gameObject.SetActive(false);
        }

        private void OnSubworldIndexNeedsChange(object sender, EventArgs e)
        {
            // Looks up the active subworld in SubWorlds by ID; First throws if no entry has that
            // ID.
            var result = world.SubWorlds.First(x => x.ID == world.ActiveSubWorld.ID);
            // OrderPosition is zero-based, so position 0 is shown as "1".
            subworldIndexField.text = (result.OrderPosition + 1).ToString();

            var textEntriesInActiveSubworld = textEntryManager.GetEntries(x => x.SubWorldId == world.ActiveSubWorld.ID);

            // The indicator is shown when at least one text entry in the active subworld needs
            // revision; with no entries it is hidden.
            needRevisionIndicator.SetActive(textEntriesInActiveSubworld.Any(x => x.NeedsRevision));
        }

        private void OnDestroy()
        {
            world.WorldLoadedEvent -= OnWorldLoaded;
            world.WorldLoadedEvent -= OnSubworldIndexNeedsChange;
            world.SwitchSubworldEvent -= OnSubworldIndexNeedsChange;
        }
    }
}
