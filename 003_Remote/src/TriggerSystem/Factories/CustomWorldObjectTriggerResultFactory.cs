/*
 * Builds bark trigger-result data for a world object, choosing the trigger by object type. Unique
 * objects and NPCs get a proximity trigger, decorations a click trigger, and each gets the bark
 * result type.
 */
using System;
using Remote.WebServices.Responses.DataModels;
using TriggerSystem.Results;
using TriggerSystem.Triggers;
using WorldObject;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Factories
{
	public class CustomWorldObjectTriggerResultFactory : IFactory<TextEntry, WorldObjectType, TriggerData.TriggerResultData>
	{
        private const float NPC_PROXIMITY = 3.5f;

		public TriggerData.TriggerResultData Create(TextEntry textEntry, WorldObjectType objectType)
		{
			TriggerData.TriggerResultData triggerResultData = new TriggerData.TriggerResultData();
			switch ( objectType )
			{
				case WorldObjectType.Unique:
					triggerResultData.ResultTriggerType = TriggerType.Proximity;
					// Unique objects reuse the 3-unit passage distance but with StartFired false,
					// so they can fire as soon as the player is in range.
					triggerResultData.TriggerJson = JsonUtility.ToJson(new ProximityTrigger.Data(CustomChangeSubWorldTriggerResultFactory.CHANGE_SUBWORLD_TRIGGER_DISTANCE, false, false));
					break;
				case WorldObjectType.Decoration:
					// Click triggers take no settings, so TriggerJson stays unset.
					triggerResultData.ResultTriggerType = TriggerType.Click;
					break;
				case WorldObjectType.Npc:
					triggerResultData.ResultTriggerType = TriggerType.Proximity;
					// NPCs get a slightly wider range of 3.5 units.
					triggerResultData.TriggerJson = JsonUtility.ToJson(new ProximityTrigger.Data(NPC_PROXIMITY, false, false));
					break;
				default:
					// Any other object type throws instead of receiving a default trigger.
					throw new ArgumentOutOfRangeException("objectType", objectType, null);
			}

			triggerResultData.ResultType = ResultType.BarkResult;

			return triggerResultData;
		}
	}

}
