/*
 * Controller for passages between sub-worlds. On construction it reads the passage type, places
 * the model at the island's SW passage position for Intro or the NE position for Outro, and
 * switches the view to the matching variant. Any other type throws.
 */
using System;
using IsoTools;
using TextManagement;
using UnityEngine;
using Worlds.Data;
using Worlds.Models;
using Zenject;

namespace WorldObject.Passage
{
    public class SubWorldPassageController : PassageController
    {
        private readonly bool isIntroPassage;
        private readonly IsoObject isoObject;

        public SubWorldPassageController(
            ITextEntryManager textEntryManager,
            SubWorldModel subWorldModel,
            PassageType passageType,
            PassageView passageView,
            IsoObject isoObject,
            PassageModel model,
            DefineObjectIcon defineObjectIcon,
            IslandConfigurationHelper islandConfigHelper) :
            base(textEntryManager, subWorldModel, defineObjectIcon)
        {
            this.isoObject = isoObject;
            switch (passageType)
            {
                case PassageType.Intro:
                    model.Position = islandConfigHelper.GetIslandConfiguration().PassagePositionSW;
                    isIntroPassage = true;
                    passageView.BeIntro();
                    break;
                case PassageType.Outro:
                    model.Position = islandConfigHelper.GetIslandConfiguration().PassagePositionNE;
                    isIntroPassage = false;
                    passageView.BeOutro();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(passageType), passageType, null);
            }
        }

        /// <summary>
        /// The spawn point is one unit right of an intro passage or two units left of an outro
        /// passage; for example, an outro at (5, 3) spawns at (3, 3).
        /// </summary>
        public override Vector2 SpawnPoint =>
            isIntroPassage ? isoObject.positionXY + Vector2.right : isoObject.positionXY + (2 * Vector2.left);

        public override bool IsIntroPassage => isIntroPassage;
    }
}
