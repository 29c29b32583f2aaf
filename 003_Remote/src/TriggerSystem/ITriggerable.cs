/*
 * Stores trigger-result records: add one, get all or those matching a filter, and remove by
 * predicate, which returns how many were removed.
 */
using System;
using System.Collections.Generic;
using TriggerSystem.TriggerData;

namespace TriggerSystem
{
    public interface ITriggerable
    {
        void AddTriggerResultData(TriggerResultData triggerResultData);
        IList<TriggerResultData> GetTriggerResultData();
        IList<TriggerResultData> GetTriggerResultData(Func<TriggerResultData, bool> predicate);
        int RemoveTriggerResultData(Predicate<TriggerResultData> predicate);
    }
}
