/*
 * Zenject placeholder factory producing bark trigger-result data from a text entry and a world
 * object type.
 */
using Remote.WebServices.Responses.DataModels;
using WorldObject;
using Zenject;

namespace TriggerSystem.Factories
{
	public class WorldObjectBarkTriggerResultFactory : PlaceholderFactory<TextEntry, WorldObjectType, TriggerData.TriggerResultData>
	{
	}
}
