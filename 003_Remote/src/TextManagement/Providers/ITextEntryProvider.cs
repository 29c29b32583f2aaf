/*
 * Anything that exposes a single read-only TextEntry.
 */
using Remote.WebServices.Responses.DataModels;

namespace TextManagement.Providers
{
    public interface ITextEntryProvider
    {
        TextEntry TextEntry { get; }
    }
}
