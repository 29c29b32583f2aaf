/*
 * Fetches the list of worlds for a user with an authenticated GET whose path contains the userID
 * segment. The request carries a gzip Content-Encoding header.
 */
using System.Collections.Generic;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using JetBrains.Annotations;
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
  [HttpPath("localhost", "/api/users/{$userID}/worlds")]
  [HttpRequestHeader("Content-Encoding", "gzip")]
  [HttpGET]
  public class GetWorldsOperation : CredentialedOperation<List<WorldEntity>>, IGetWorldsOperation
  {
    private const string ME = "me";

    [HttpUriSegment]
    [UsedImplicitly]
    private string userID = ME;

    public GetWorldsOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager,
      SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
    {
    }

    public int UserID
    {
      get
      {
        // For the "me" default, reading returns the logged-in player's ID, so reading UserID
        // requires a non-null LoggedInUser.
        if (this.userID == ME)
        {
          return this.LoggedInUser.ID;
        }

        // Text that is not a number reads back as -1. The setter stores numbers as text, so
        // setting 42 stores "42".
        if (!int.TryParse(this.userID, out var result))
        {
          return -1;
        }
        
        return result;
      }
      set => this.userID = value.ToString();
    }

    public override IPromise<List<WorldEntity>> Send()
    {
      // Only null or empty text is rejected; the exception names WorldEntity as the segment.
      if (string.IsNullOrEmpty(this.userID))
      {
        return PromiseUtil.Reject<List<WorldEntity>>(new InvalidURISegmentException(nameof(WorldEntity),
          nameof(GetWorldsOperation)));
      }

      return base.Send();
    }
  }
}
