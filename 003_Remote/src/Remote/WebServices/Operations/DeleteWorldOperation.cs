/*
 * Deletes a world by id with an authenticated DELETE whose path takes the worldId field as a URI
 * segment. The promised result is a WorldEntity.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using RSG;
using SceneChange;
using Users.Interfaces;
using Utils;

namespace Remote.WebServices.Operations
{
  [HttpPath("localhost", "/api/worlds/{$worldId}")]
  [HttpDELETE]
  public class DeleteWorldOperation : CredentialedOperation<WorldEntity>, IDeleteWorldOperation
  {
    /// <summary>
    /// The library binds this field into {$worldId} in the path; WorldId is the public way to set
    /// it.
    /// </summary>
    [HttpUriSegment]
    private int worldId;

    public DeleteWorldOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager,
      SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
    {
    }

    public int WorldId
    {
      get => this.worldId;
      set => this.worldId = value;
    }

    public override IPromise<WorldEntity> Send()
    {
      // Zero is the default for an unset int, so id 0 is never sent. The caller instead gets a
      // rejected promise carrying InvalidURISegmentException, and no spinner or login check runs.
      if (this.WorldId == 0)
      {
        return PromiseUtil.Reject<WorldEntity>(new InvalidURISegmentException(nameof(this.WorldId),
          nameof(DeleteWorldOperation)));
      }

      return base.Send();
    }
  }
}
