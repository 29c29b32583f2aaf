/*
 * Contract for text entries held in memory. Entries can be looked up by instance id or by
 * predicate, inserted and removed, loaded with GetTextEntries and saved for one sub world. It also
 * raises events on load and update and exposes a word count.
 */
using System;
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace TextManagement
{
    public interface ITextEntryManager
    {
        int WordCount { get; }

        event EventHandler OnTextLoadedEvent;
        event EventHandler OnTextUpdatedEvent;

        TextEntry GetEntry(Guid instanceId);
        IList<TextEntry> GetEntries(Func<TextEntry, bool> predicate);
        IPromise<List<TextEntry>> GetTextEntries();
        void InsertEntry(TextEntry entry);
        void RemoveEntry(TextEntry entry);
        void RemoveEntries(Predicate<TextEntry> match);
        IPromise SaveTextEntries(int subWorldId);
    }
}
