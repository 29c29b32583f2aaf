/*
 * Authenticated operation on a single world that returns a WorldEntity and exposes the worldId URI
 * segment through WorldId. Its constructor is protected, so only derived classes can construct it.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
  public class WorldOperation : CredentialedOperation<WorldEntity>, IWorldOperation
  {
    /// <summary>
    /// Send is not overridden here, so a zero id reaches the request unchecked, unlike in
    /// DeleteWorldOperation.
    /// </summary>
    [HttpUriSegment] private int worldId;

    protected WorldOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager,
      SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
    {
    }

    public int WorldId
    {
      get => this.worldId;
      set => this.worldId = value;
    }
  }
}
