/*
 * Fetches a login token entity through an authenticated GET.
 */
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/login-token")]
    public class GetLoginTokenOperation : CredentialedOperation<LoginTokenEntity>,
        IGetLoginTokenOperation
    {
        /// <summary>
        /// Built from the token alone; the player, login manager and scene manager are passed to
        /// the base as null.
        /// </summary>
        public GetLoginTokenOperation(LoginToken loginToken) : base(loginToken, null, null, null)
        {
        }
    }
}
