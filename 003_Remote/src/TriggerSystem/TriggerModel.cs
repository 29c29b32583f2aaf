/*
 * Holds the trigger-result list and raises ChangedEvent after every Add or Remove call, even when
 * Remove deletes nothing. TriggerController writes to this model and TriggerView listens to it.
 */
using System;
using System.Collections.Generic;
using TriggerSystem.TriggerData;

namespace TriggerSystem
{
    public class TriggerModel
    {
        public readonly List<TriggerResultData> TriggerResultData = new List<TriggerResultData>();

        public event EventHandler ChangedEvent;

        public void Add(TriggerResultData data)
        {
            TriggerResultData.Add(data);
            ChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        public int Remove(Predicate<TriggerResultData> predicate)
        {
            var count = TriggerResultData.RemoveAll(predicate);
            ChangedEvent?.Invoke(this, EventArgs.Empty);
            return count;
        }
    }
}
