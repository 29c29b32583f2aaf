/*
 * A user with a settable list of challenge entries.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;

namespace Users.Interfaces
{
    public interface IStudent : IUser
    {
        List<UserChallengeEntity> UserChallenges { get; set; }
    }
}
