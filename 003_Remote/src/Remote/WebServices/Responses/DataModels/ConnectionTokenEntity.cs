/*
 * Carries one token string read from the JSON field "token".
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	public class ConnectionTokenEntity
	{
		[JsonProperty("token")]
		public string Token { get; set; }
	}
}
