/*
 * Wraps the single boolean "has_valid_licence" from a JSON response.
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
    public class HasValidLicenceEntity
    {
        [JsonProperty("has_valid_licence")]
        public bool HasValidLicence { get; set; }
    }
}
