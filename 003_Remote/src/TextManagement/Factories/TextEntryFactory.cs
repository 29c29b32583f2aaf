/*
 * Zenject placeholder factory that maps an IWorldObject to a TextEntry; the container binding
 * supplies the creation logic.
 */
using Remote.WebServices.Responses.DataModels;
using WorldObject;
using Zenject;

namespace TextManagement.Factories
{
    public class TextEntryFactory : PlaceholderFactory<IWorldObject, TextEntry>
    {
    }
}
