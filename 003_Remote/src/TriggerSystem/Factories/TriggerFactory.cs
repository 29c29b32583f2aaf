/*
 * Turns a trigger type and its JSON settings into a trigger component on a given game object.
 * CustomTriggerFactory does the work, and TriggerFactory is the matching Zenject placeholder type.
 */
using System;
using TriggerSystem.Triggers;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Factories
{
    public class CustomTriggerFactory :  IFactory<TriggerType, string, ITrigger>
    {
        private readonly DiContainer container;
        private readonly GameObject gameObject;

        [Inject]
        public CustomTriggerFactory(DiContainer container, GameObject gameObject)
        {
            this.container = container;
            this.gameObject = gameObject;
        }

        public ITrigger Create(TriggerType type, string json)
        {
            switch (type)
            {
                case TriggerType.Click:
                    // Click triggers take no settings, so the JSON is not parsed.
                    return container.InstantiateComponent<ClickTrigger>(gameObject);
                case TriggerType.Proximity:
					var proximityTriggerData = JsonUtility.FromJson<ProximityTrigger.Data>(json);
                    // The parsed settings are passed as an extra injection argument; this is how
                    // ProximityTrigger.Construct receives its Data parameter.
                    return container.InstantiateComponent<ProximityTrigger>(gameObject, new object[] { proximityTriggerData });
                default:
                    // Any other trigger type throws.
                    throw new ArgumentException("Cannot process TriggerType: " + type);
            }
        }
    }
    
    public class TriggerFactory : PlaceholderFactory<TriggerType, string, ITrigger>
    {
        [Inject]
        public TriggerFactory()
        {
        }
	}
}
