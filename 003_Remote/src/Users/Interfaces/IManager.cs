/*
 * A player that also has a settable list of worlds.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;

namespace Users.Interfaces
{
    public interface IManager : IPlayer
    {
        List<WorldEntity> Worlds { get; set; }
    }
}
