/*
 * One entry in a challenge's status history, pairing a state with its date as read from JSON.
 */
using System;
using Newtonsoft.Json;
using Utils.JSON;

namespace Remote.WebServices.Responses.DataModels
{
    public class UserChallengeStatus
    {
        public Constants.UserChallengeStates Status;

        [JsonProperty("status")]
        // ReSharper disable once UnusedMember.Local
        // Used by NewtonSoft
        private string status
        {
            // Maps the JSON string to the enum through Enum.Parse, which throws on null or unknown
            // names.
            get => Status.ToString();
            set => Status = (Constants.UserChallengeStates) Enum.Parse(typeof(Constants.UserChallengeStates), value);
        }

        [JsonProperty("date")]
        [JsonConverter(typeof(UnixTimeToDateTimeConverter))]
        public DateTime Date { get; private set; }
    }
}
