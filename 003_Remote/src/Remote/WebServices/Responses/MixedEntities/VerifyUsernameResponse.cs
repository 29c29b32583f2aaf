using Newtonsoft.Json;

namespace Remote.WebServices.Responses.MixedEntities
{
	public class VerifyUsernameResponse
	{
		[JsonProperty("available")]
		public bool Available { get; set; }
	}
}
