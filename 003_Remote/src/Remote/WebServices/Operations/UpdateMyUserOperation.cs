/*
 * Posts a user entity to the inherited users/me path as a JSON body, with a gzip Content-Encoding
 * header and the inherited CLIENT-VERSION header.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Remote.WAKExtensions.Converters;

namespace Remote.WebServices.Operations
{
	[HttpRequestHeader("Content-Encoding", "gzip"), HttpContentType("application/json"), HttpPOST]
	public class UpdateMyUserOperation : MyUserOperation,
		IUpdateMyUserOperation
	{
		/// <summary>
		/// Serialized with the SerializeJsonNet converter; set it through UserEntity before
		/// sending.
		/// </summary>
		[HttpRequestJsonBody(false, Converter = typeof(SerializeJsonNet))]
		private UserEntity userEntity;

		public UpdateMyUserOperation(LoginToken loginToken) : base(loginToken, null, null, null)
		{
		}

		public UserEntity UserEntity
		{
			get => userEntity;
			set => userEntity = value;
		}
	}
}
