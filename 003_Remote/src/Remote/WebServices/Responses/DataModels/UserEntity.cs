/*
 * Carries a user record to and from JSON, including nested worlds, user challenges and a custom
 * data object read through a custom converter.
 */
using System.Collections.Generic;
using Database.Metadata;
using Newtonsoft.Json;
using Tutorial;
using Utils.JSON;

namespace Remote.WebServices.Responses.DataModels
{
    public class UserEntity
    {
        [JsonProperty("id")] public int ID { get; set; }

        [JsonProperty("displayName")] public string DisplayName { get; set; }

        [JsonProperty("type")] public string Type { get; set; }

        [JsonProperty("username")] public string Username { get; set; }

        [JsonProperty("money")] public int Money { get; set; }

        [JsonProperty("data")]
        [JsonConverter(typeof(IntToNullConverter<UserCustomData>))]
        public UserCustomData Data { get; set; }

        [JsonProperty("character")] public PlayableCharacterMetadata Character { get; set; }

        /// <summary>
        /// Equipments are kept as untyped objects; nothing here gives them a structure.
        /// </summary>
        [JsonProperty("equipments")] public List<object> Equipments { get; set; }

        [JsonProperty("language")] public LanguageEntity Language { get; set; }

        [JsonProperty("worlds")] public List<WorldEntity> Worlds { get; set; }

        [JsonProperty("user_challenges")] public List<UserChallengeEntity> UserChallenges { get; set; }

        /// <summary>
        /// Data and Worlds start non-null; Equipments, UserChallenges and the other reference
        /// properties stay null unless the payload supplies them.
        /// </summary>
        public UserEntity()
        {
            var newData = new UserCustomData();
            newData.TutorialPhases = new List<TutorialPhase>();
            Data = newData;
            Worlds = new List<WorldEntity>();
        }
    }
}
