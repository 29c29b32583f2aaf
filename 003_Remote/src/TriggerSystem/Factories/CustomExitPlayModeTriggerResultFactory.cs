/*
 * Builds trigger-result data that ends play mode when the player comes within the sub-world change
 * distance, using the same proximity settings as passages.
 */
using TriggerSystem.Results;
using TriggerSystem.Triggers;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Factories
{
    public class CustomExitPlayModeTriggerResultFactory : IFactory<TriggerData.TriggerResultData>
    {
        public TriggerData.TriggerResultData Create()
        {
            return new TriggerData.TriggerResultData
            {
                ResultTriggerType = TriggerType.Proximity,
                TriggerJson = JsonUtility.ToJson(new ProximityTrigger.Data(CustomChangeSubWorldTriggerResultFactory.CHANGE_SUBWORLD_TRIGGER_DISTANCE, false, true)),
                ResultType = ResultType.ExitPlayMode,
                ResultJson = ""
            };
        }
    }

}
