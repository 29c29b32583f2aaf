/*
 * Asks whether a username is available through an unauthenticated GET that puts the name in the
 * path as a URI segment.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Utils;

namespace Remote.WebServices.Operations
{
  [HttpPath("localhost", "/api/username-available/{$username}")]
  [HttpContentType("application/json")]
  [HttpGET]
  public class VerifyUsernameOperation : UncredentialedOperation<VerifyUsernameResponse>, IVerifyUsernameOperation
  {
    [HttpUriSegment]
    [UsedImplicitly]
    private string username;

    public string Username
    {
      get => this.username;
      set => this.username = value;
    }

    public override IPromise<VerifyUsernameResponse> Send()
    {
      // Null, empty or whitespace-only names are not sent. The caller receives a rejected promise
      // holding InvalidURISegmentException naming the username field, and no spinner is shown
      // because base.Send is never reached.
      if (string.IsNullOrWhiteSpace(this.username))
      {
        return PromiseUtil.Reject<VerifyUsernameResponse>(new InvalidURISegmentException(nameof(this.username),
          nameof(VerifyUsernameOperation)));
      }

      return base.Send();
    }
  }
}
