/*
 * Token response body from the OAuth endpoint, with JsonProperty mapping the snake_case names onto
 * these fields.
 */
using Newtonsoft.Json;

namespace Remote.WAKExtensions.OAuth2.Models
{
    public class OAuthAccessToken
    {
        [JsonProperty("access_token")]
        public string AccessToken;

        [JsonProperty("expires_in")]
        public int ExpiresIn;

        [JsonProperty("refresh_token")]
        public string RefreshToken;

        [JsonProperty("token_type")]
        public string TokenType;
    }
}
