/*
 * POST request that updates one world. The world entity is serialized as the JSON body through
 * SerializeJsonNet, and assigning it also sets the world id used by the path.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
  [HttpPath("localhost", "/api/worlds/{$worldId}")]
  [HttpContentType("application/json")]
  [HttpRequestHeader("Content-Encoding", "gzip")]
  [HttpPOST]
  public class UpdateWorldOperation : WorldOperation, IUpdateWorldOperation
  {
    [HttpRequestJsonBody(false, Converter = typeof(SerializeJsonNet))]
    private WorldEntity worldEntity;

    public UpdateWorldOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager,
      SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
    {
    }

    public WorldEntity WorldEntity
    {
      get => this.worldEntity;
      set
      {
        this.worldEntity = value;
        // Keeps the path's world id in step with the body. Assigning null throws here.
        this.WorldId = value.ID;
      }
    }
  }
}
