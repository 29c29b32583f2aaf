/*
 * Base class for trigger results. Subclasses implement Trigger, PrepTrigger hands it out as a
 * deferred call, and ExecutionOrder defaults to 2.
 */
using System;
using RSG;
using UnityEngine;

namespace TriggerSystem.Results
{
    public abstract class BaseTriggerResult : MonoBehaviour
    {
        public abstract IPromise Trigger();

        public Func<IPromise> PrepTrigger()
        {
            return Trigger;
        }
        
        public virtual int ExecutionOrder { get { return 2; } }
	}
}
