/*
 * Keeps the client-side list of text entries for the current world, which is loaded from and saved
 * to the server through the text web manager. Every method that replaces, inserts or removes
 * entries resets a cached word count and raises OnTextUpdatedEvent, while a successful load raises
 * OnTextLoadedEvent instead. Web request failures on load and save show a localized error dialog
 * through the exception handler and are logged. Load failures are rethrown to the caller; save
 * failures are not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Events;
using I2.Loc;
using Remote;
using Remote.ExceptionCommands;
using Remote.WebServices.Responses.DataModels;
using RSG;
using UI;
using UnityEngine;
using Utils;
using Worlds.Interfaces;

namespace TextManagement
{
    public class TextEntryManager : ITextEntryManager
    {
        private readonly MessageCommand.Factory messageCommandFactory;

        private readonly ITextWebManager textWebManager;
        private readonly IWebExceptionHandler webExceptionHandler;

        private readonly IWorldModel worldModel;

        private List<TextEntry> textEntries;
        /// <summary>
        /// Holds the total word count of the entries, or -1 when it must be recomputed on the next
        /// WordCount read.
        /// </summary>
        private int wordCountCache = -1;

        public TextEntryManager(IWorldModel worldModel, ITextWebManager textWebManager, IWebExceptionHandler webExceptionHandler,
            MessageCommand.Factory messageCommandFactory)
        {
            this.worldModel = worldModel;
            this.textWebManager = textWebManager;
            this.webExceptionHandler = webExceptionHandler;
            this.messageCommandFactory = messageCommandFactory;
        }

        public List<TextEntry> Entries
        {
            // The list is created lazily, so reads never see null even after the setter was given
            // null; the setter stores the given list itself, not a copy.
            get => textEntries ?? (textEntries = new List<TextEntry>());
            set => textEntries = value;
        }

        public event EventHandler OnTextLoadedEvent;
        public event EventHandler OnTextUpdatedEvent;

        public int WordCount
        {
            get
            {
                if (Entries == null)
                {
                    return 0;
                }

                // The cache is reset only by this class's mutating methods, so edits made inside
                // an existing TextEntry are not counted until one of them runs.
                if (wordCountCache > -1)
                {
                    return wordCountCache;
                }

                // Counts only entries whose sub-world belongs to the current world model, using
                // each entry's latest student text; an entry without a revision passes null to
                // StringUtils.WordCount. For example, entries of 3 and 5 words in this world plus
                // one of 10 words in a foreign sub-world give 8.
                wordCountCache = Entries
                    .Where(x => worldModel.SubWorldIDs.Contains(x.SubWorldId))
                    .Select(x => StringUtils.WordCount(x.Latest()?.StudentText))
                    .Sum();

                return wordCountCache;
            }
        }

        public void ClearTextEntries()
        {
            // Clears the stored list in place, so anyone holding the list obtained from Entries
            // sees it emptied too.
            Entries.Clear();
            ClearWordCount();
            OnTextUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        public TextEntry GetEntry(Guid instanceId)
        {
            // Matches on instance ID alone. If the same instance appears in several sub-worlds,
            // the first one in list order is returned, and null is returned when none matches.
            return GetEntries(x => x.InstanceId == instanceId).FirstOrDefault();
        }

        public void RemoveEntry(TextEntry entry)
        {
            // List.Remove drops only the first occurrence found by Equals.
            Entries.Remove(entry);
            ClearWordCount();
            OnTextUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveEntries(Predicate<TextEntry> match)
        {
            Entries.RemoveAll(match);
            ClearWordCount();
            OnTextUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Retrieve all entries from this world via web manager
        /// </summary>
        public IPromise<List<TextEntry>> GetTextEntries()
        {
            return textWebManager.GetWebTextEntries(worldModel.ID)
                .Then(textEntry =>
                {
                    // The downloaded list becomes the stored list and replaces everything held
                    // before, across all sub-worlds.
                    Entries = textEntry;
                    ClearWordCount();
                    OnTextLoadedEvent?.Invoke(this, EventArgs.Empty);

                    return Entries;
                })
                .Catch(ex =>
                {
                    // Only web request failures get a dialog; every failure is logged and
                    // rethrown, so the returned promise stays rejected.
                    var webRequestException = ex as WebRequestException;
                    if (webRequestException != null)
                    {
                        var messageCommand = messageCommandFactory.Create(LocalizationManager.GetTranslation("error_getTextEntries_failed"));
                        webExceptionHandler.DisplayWebRequestException(webRequestException, WebExceptionButtons.Close, messageCommand);
                    }

                    Debug.LogException(ex);
                    throw ex;
                });
        }

        /// <summary>
        ///     Insert text entry into entries list, replacing any entry with same ID
        /// </summary>
        public void InsertEntry(TextEntry entry)
        {
            // An entry is replaced only when both instance ID and sub-world ID match, so the same
            // instance in another sub-world is kept. The new entry always goes to the end of the
            // list.
            Entries.RemoveAll(x => x.InstanceId == entry.InstanceId && x.SubWorldId == entry.SubWorldId);
            Entries.Add(entry);

            ClearWordCount();
            OnTextUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        public IPromise SaveTextEntries(int subWorldId)
        {
            // Sends only the entries of the given sub-world, as a snapshot list taken when the
            // call is made.
            return textWebManager.UpdateTextEntries(subWorldId, GetEntries(x => x.SubWorldId == subWorldId).ToList())
                .Catch(ex =>
                {
                    var webRequestException = ex as WebRequestException;
                    if (webRequestException != null)
                    {
                        var messageCommand = messageCommandFactory.Create(LocalizationManager.GetTranslation("error_saveTextEntries_failed"));
                        webExceptionHandler.DisplayWebRequestException(webRequestException, WebExceptionButtons.Close, messageCommand);
                    }

                    // Unlike loading, the error is logged here but not rethrown.
                    Debug.LogException(ex);
                });
        }

        public IList<TextEntry> GetEntries(Func<TextEntry, bool> predicate)
        {
            if (Entries != null && Entries.Count > 0)
            {
                // Returns a new list, so callers may modify it without touching the stored
                // entries; with no stored entries an empty list is returned.
                return Entries.Where(predicate).ToList();
            }

            if (Entries == null)
            {
                Debug.LogException(new Exception("Trying to get text with id before entries have been loaded from server"));
            }

            return new List<TextEntry>();
        }

        private void ClearWordCount()
        {
            wordCountCache = -1;
        }
    }
}
