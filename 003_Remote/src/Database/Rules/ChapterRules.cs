/*
 * Plain data read by LitJson; each field is bound to the JSON key named in its attribute.
 */
using hg.LitJson;

namespace Database.Rules
{
    public class ChapterRules
    {
        [JsonPropertyAttribute("defaultName")]
        public string DefaultName;

        [JsonPropertyAttribute("environmentId")]
        public int EnvironmentId;
    }
}
