/*
 * Wraps the two web operations for text entries: fetching all entries of a world and uploading the
 * entries of one sub-world. Each call writes its parameters onto an injected operation object and
 * then sends it, so those assignments must come before Send.
 */
using System.Collections.Generic;
using Events;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace TextManagement
{
    public class TextWebManager : ITextWebManager
    {
        private readonly IGetEntriesOperation getEntriesOperation;
        private readonly UpdateEntriesOperation updateEntriesOperation;

        public TextWebManager(IGetEntriesOperation getEntriesOperation, UpdateEntriesOperation updateEntriesOperation)
        {
            this.updateEntriesOperation = updateEntriesOperation;
            this.getEntriesOperation = getEntriesOperation;
        }

        public IPromise<List<TextEntry>> GetWebTextEntries(int worldId)
        {
            getEntriesOperation.WorldId = worldId;
            return getEntriesOperation.Send().Catch(ex =>
            {
                var exception = ex as WebRequestException;
                // A RESOURCE_NOT_FOUND error is treated as a world with no saved texts and
                // resolves with an empty list; other errors propagate to the caller.
                if (exception != null && exception.ErrorType == "RESOURCE_NOT_FOUND")
                {
                    return new List<TextEntry>();
                }

                throw ex;
            });
        }

        public IPromise<List<TextEntry>> UpdateTextEntries(int subWorldID, List<TextEntry> textEntries)
        {
            updateEntriesOperation.SubWorldId = subWorldID;
            updateEntriesOperation.TextsEntries = textEntries;
            return updateEntriesOperation.Send();
        }
    }
}
