/*
 * Maps an environment's id, name and prefab key, using JsonProperty from hg.LitJson rather than
 * Newtonsoft.
 */
using hg.LitJson;

namespace Remote.WebServices.Responses.DataModels
{
	public class EnvironmentEntity
	{
		[JsonProperty("id")]
		public int ID;

		[JsonProperty("name")]
		public string Name;
		
		[JsonProperty("prefabKey")]
		public string PrefabKey;
	}
}
