/*
 * A trigger result with an execution order and a deferred action that returns a promise.
 */
using System;
using RSG;

namespace TriggerSystem.Results
{
    public interface IResult
    {
        int ExecutionOrder { get; }
        Func<IPromise> PrepTrigger();
    }
}
