/*
 * Describes a language by display name, name and tag. The JSON key "language", not "name", fills
 * Name.
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	public class LanguageEntity
	{
		[JsonProperty("displayName")]
		public string DisplayName { get; set; }

		[JsonProperty("language")]
		public string Name { get; set; }

		[JsonProperty("tag")]
		public string Tag { get; set; }
	}
}
