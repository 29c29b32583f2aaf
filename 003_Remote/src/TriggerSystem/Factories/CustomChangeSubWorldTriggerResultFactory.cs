/*
 * Builds trigger-result data for a passage to another sub-world. It pairs a proximity trigger,
 * serialized to JSON with a 3-unit distance, with a load-sub-world result that carries the target
 * ID.
 */
using TriggerSystem.Triggers;
using TriggerSystem.Results;
using UnityEngine;
using Zenject;
using WorldObject.Player;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldObject.Passage;

namespace TriggerSystem.Factories
{
    public class CustomChangeSubWorldTriggerResultFactory : IFactory<int, TriggerData.TriggerResultData>
    {
        /// <summary>
        /// Also used by the exit-play-mode and unique-object factories, so changing it moves all
        /// three ranges.
        /// </summary>
        public const float CHANGE_SUBWORLD_TRIGGER_DISTANCE = 3f;

        public TriggerData.TriggerResultData Create(int subWorldID)
        {
            // StartFired is true, so ProximityTrigger won't fire until the player has first been
            // farther than 3 units away; standing on the passage at load does not switch worlds at
            // once.
            var data = new TriggerData.TriggerResultData
            {
                ResultTriggerType = TriggerType.Proximity,
                TriggerJson = JsonUtility.ToJson(new ProximityTrigger.Data(CHANGE_SUBWORLD_TRIGGER_DISTANCE, false, true)),
                ResultType = ResultType.LoadSubWorld,
                ResultJson = JsonUtility.ToJson(new LoadSubWorldResult.Data(subWorldID))
            };

            return data;
        }
    }

}
