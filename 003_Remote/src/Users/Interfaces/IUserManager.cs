/*
 * Looks up users by id, adds users from user objects or entities, and clears its cache.
 */
using Remote.WebServices.Responses.DataModels;

namespace Users.Interfaces
{
    public interface IUserManager
    {
        IUser GetUser(int id);
        IUser AddUser(IUser user);
        IUser AddUser(UserEntity user);
        void ClearCache();
    }
}
