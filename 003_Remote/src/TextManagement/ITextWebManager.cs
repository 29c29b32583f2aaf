/*
 * Fetches text entries for a world and sends updated entries for one sub world, each returning a
 * promise.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace TextManagement
{
    public interface ITextWebManager
    {
        IPromise<List<TextEntry>> GetWebTextEntries(int worldId);
        IPromise<List<TextEntry>> UpdateTextEntries(int subWorldID, List<TextEntry> textEntries);
    }
}
