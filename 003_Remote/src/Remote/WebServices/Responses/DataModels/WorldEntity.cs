/*
 * A serializable JSON record of a world: area id, owning user challenge id and version number.
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	[System.Serializable]
	public class WorldEntity
	{
		[JsonProperty("areaId")]
		public string AreaID;

		[JsonProperty("userChallengeId")]
		public int UserChallengeId;

		[JsonProperty("version")]
		public int Version;
	}
}
