/*
 * Fetches the user for the UserID set before Send, resolving as IUser.
 */
using RSG;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
    public interface IGetUserOperation
    {
        int UserID { get; set; }

        IPromise<IUser> Send();
    }
}
