/*
 * Holds a token string and a flag saying whether it has been revoked.
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	public class LoginTokenEntity
	{
		[JsonProperty("revoked")]
		public bool Revoked;

		[JsonProperty("token")]
		public string Token;
	}
}
