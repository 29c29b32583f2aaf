/*
 * Maps a theme's integer id and name from JSON.
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	public class ThemeEntity
	{
		[JsonProperty( "id" )]
		public int ID { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }
	}
}
