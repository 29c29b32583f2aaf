/*
 * Builds a new TextEntry for a world object by copying its instance and prefab IDs and tagging it
 * with the world's currently active sub-world. Passages are also flagged as introduction or
 * conclusion, and any other object gets neither flag.
 */
using Remote.WebServices.Responses.DataModels;
using WorldObject;
using WorldObject.Passage;
using Worlds.Interfaces;
using Zenject;

namespace TextManagement.Factories
{
    public class CustomTextEntryFactory : IFactory<IWorldObject, TextEntry>
    {
        private readonly IWorld world;

        public CustomTextEntryFactory(IWorld world)
        {
            this.world = world;
        }

        public TextEntry Create(IWorldObject param)
        {
            var entry = new TextEntry
            {
                InstanceId = param.InstanceId,
                PrefabId = param.PrefabId,
                SubWorldId = world.ActiveSubWorld.ID
            };

            if (!(param is IPassage passage))
            {
                return entry;
            }

            // Every passage ends up with exactly one flag: a passage that is not the intro is
            // treated as the conclusion.
            if (passage.IsIntroPassage)
            {
                entry.IsIntroduction = true;
            }
            else
            {
                entry.IsConclusion = true;
            }

            return entry;
        }
    }
}
