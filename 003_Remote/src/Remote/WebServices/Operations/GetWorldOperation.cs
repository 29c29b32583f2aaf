/*
 * GET request for one world. The populateSubWorlds field is marked as a URI segment and fills the
 * populate-subworlds query value. The PopulateSubWorlds property only reads and writes that field.
 */
using hg.ApiWebKit.core.attributes;
using SceneChange;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
  [HttpPath("localhost", "/api/worlds/{$worldId}?populate-subworlds={$populateSubWorlds}")]
  [HttpGET]
  public class GetWorldOperation : WorldOperation, IGetWorldOperation
  {
    [HttpUriSegment] private bool populateSubWorlds;

    public GetWorldOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager,
      SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
    {
    }

    public bool PopulateSubWorlds
    {
      get => this.populateSubWorlds;
      set => this.populateSubWorlds = value;
    }
  }
}
