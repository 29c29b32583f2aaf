/*
 * Base for passage controllers that keeps the passage icon sprite and finds the text entry
 * belonging to the current sub-world. Subclasses supply the spawn point and whether the passage
 * counts as the intro one, which decides between introduction and conclusion entries.
 */
using System.Linq;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TextManagement.Providers;
using UnityEngine;
using Worlds.Models;
using Zenject;

namespace WorldObject.Passage
{
    public abstract class PassageController : IPassageController
    {
        private readonly DefineObjectIcon defineObjectIcon;
        private readonly SubWorldModel subWorldModel;
        private readonly ITextEntryManager textEntryManager;

        [Inject]
        protected PassageController(ITextEntryManager textEntryManager, SubWorldModel subWorldModel,
            DefineObjectIcon defineObjectIcon)
        {
            this.textEntryManager = textEntryManager;
            this.subWorldModel = subWorldModel;
            // The sprite is read once here from the SpriteRenderer on the injected icon object, so
            // later sprite changes on that renderer are not reflected.
            Icon = defineObjectIcon.Icon.GetComponent<SpriteRenderer>().sprite;
        }

        /// <summary>
        /// Queried again on each read: it keeps entries of this sub-world that have at least one
        /// revision and are introductions for an intro passage or conclusions otherwise, then takes
        /// the first or null.
        /// </summary>
        public TextEntry TextEntry =>
            textEntryManager.GetEntries(
                    x => x.SubWorldId == subWorldModel.ID &&
                         x.Revisions.Count > 0
                         && ((IsIntroPassage && x.IsIntroduction) || (!IsIntroPassage && x.IsConclusion)))
                .FirstOrDefault();

        public Sprite Icon { get; }

        public abstract Vector2 SpawnPoint { get; }
        public abstract bool IsIntroPassage { get; }
    }
}
