/*
 * Adds only the GET verb to the inherited users/me path, CLIENT-VERSION header and UserEntity
 * result.
 */
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;

namespace Remote.WebServices.Operations
{
	[HttpGET]
	public class GetMyUserOperation : MyUserOperation,
		IGetMyUserOperation
	{
		public GetMyUserOperation(LoginToken loginToken) : base(loginToken, null, null, null)
		{
		}
	}
}
