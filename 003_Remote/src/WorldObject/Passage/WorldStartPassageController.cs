/*
 * Controller for the world's entrance passage: it switches the view to the entrance variant,
 * places the model at the island's SW passage position and counts as an intro, so introduction
 * text is looked up.
 */
using IsoTools;
using TextManagement;
using UnityEngine;
using Worlds.Data;
using Worlds.Models;

namespace WorldObject.Passage
{
    public class WorldStartPassageController : PassageController
    {
        private readonly IsoObject isoObject;

        public WorldStartPassageController(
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
            passageView.BeEntrance();
            model.Position = islandConfigHelper.GetIslandConfiguration().PassagePositionSW;
        }

        /// <summary>
        /// One unit right of the passage; for example, a passage at (2, 2) gives (3, 2).
        /// </summary>
        public override Vector2 SpawnPoint => isoObject.positionXY + Vector2.right;
        public override bool IsIntroPassage => true;
    }
}
