/*
 * Basic user: an id, a display name, settable metadata, and a manager flag.
 */
using Database.Metadata;

namespace Users.Interfaces
{
    public interface IUser
    {
        int ID { get; }
        string DisplayName { get; }
        PlayableCharacterMetadata Metadata { get; set; }
        bool IsManager { get; }
    }
}
