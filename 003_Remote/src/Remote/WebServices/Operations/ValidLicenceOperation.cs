/*
 * Asks whether the logged-in user holds a valid licence through an authenticated GET on a fixed
 * path, with no segments or overrides. Sending, the token header and the login check all come from
 * CredentialedOperation, and the result is a HasValidLicenceEntity.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using SceneChange;
using Users.Interfaces;
using Utils;

namespace Remote.WebServices.Operations
{
  [HttpPath("localhost", "api/users/me/valid_licence")]
  [HttpContentType("application/json")]
  [HttpGET]
  public class ValidLicenceOperation : CredentialedOperation<HasValidLicenceEntity>, IValidLicenceOperation
  {
    public ValidLicenceOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager, SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
    {
    }
  }
}
