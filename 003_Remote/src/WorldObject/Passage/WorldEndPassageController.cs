/*
 * Controller for the world's exit passage: it shows the exit variant, places the model at the
 * island's NE passage position and reports itself as not an intro, so the base class looks up
 * conclusion text.
 */
using IsoTools;
using TextManagement;
using UnityEngine;
using Utils;
using Worlds.Data;
using Worlds.Models;
using Zenject;

namespace WorldObject.Passage
{
    public class WorldEndPassageController : PassageController
    {
        private readonly IsoObject isoObject;

        [Inject]
        public WorldEndPassageController(
            ITextEntryManager textEntryManager,
            SubWorldModel subWorldModel,
            IsoObject isoObject,
            PassageView passageView,
            PassageModel model,
            DefineObjectIcon defineObjectIcon,
            IslandConfigurationHelper islandConfigHelper) :
            base(textEntryManager, subWorldModel, defineObjectIcon)
        {
            this.isoObject = isoObject;
            passageView.BeExit();
            model.Position = islandConfigHelper.GetIslandConfiguration().PassagePositionNE;
        }

        public override bool IsIntroPassage => false;

        /// <summary>
        /// One unit left of the passage; for example, a passage at (5, 3) gives (4, 3).
        /// </summary>
        public override Vector2 SpawnPoint => isoObject.positionXY + Vector2.left;
    }
}
