/*
 * The error body returned by the web service: a message, a type, a client error key and a list of
 * string variables that go with that key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Remote.WebServices.Responses
{
    public class ErrorResponse
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("clientErrorKey")]
        public string ClientErrorKey { get; set; }

        [JsonProperty("variables")]
        public IList<string> Variables { get; set; }
    }
}
