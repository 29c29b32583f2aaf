using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;

namespace Users.Interfaces
{
    public interface IManager : IUser
    {
        List<WorldEntity> Worlds { get; set; }
    }
}
