/*
 * Holds one student's progress on one challenge as exchanged in JSON. The state lives in an enum
 * field and travels as a string through Status. Validation errors are only written out, as
 * strings, and status history is read in but never written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Rules.Prerequisites;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Utils.JSON;

namespace Remote.WebServices.Responses.DataModels
{
    public class UserChallengeEntity
    {
        [JsonProperty("id")] public int ID { get; set; }

        [JsonProperty("challenge_id")] public int ChallengeID { get; set; }

        [JsonProperty("world_id")] public int WorldID { get; set; }

        [JsonProperty("student_id")] public int StudentID { get; set; }

        [JsonProperty("world_name")]
        public string WorldName { get; set; } = "";

        public Constants.UserChallengeStates UserChallengeState;

        [JsonProperty("status")]
        public string Status
        {
            get => UserChallengeState.ToString();
            // Enum.Parse here is case-sensitive and throws on null or on a name not in
            // UserChallengeStates, so such a status makes deserialization throw.
            set => UserChallengeState = (Constants.UserChallengeStates) Enum.Parse(typeof(Constants.UserChallengeStates), value);
        }

        [JsonProperty("comments")] public List<CommentEntity> Comments { get; set; }

        [JsonProperty("data")]
        [JsonConverter(typeof(IntToNullConverter<UserChallengeCustomData>))]
        public UserChallengeCustomData Data { get; set; }

        [JsonIgnore]
        public IList<ValidationResult> ValidationErrors { get; set; }

        /// <summary>
        /// Get-only, so Newtonsoft only writes it, turning each ValidationResult into its ToString;
        /// a null ValidationErrors would throw here during serialization.
        /// </summary>
        [JsonProperty("validation_errors")]
        // ReSharper disable once UnusedMember.Local
        // Used by NewtonSoft
        private IList<string> ValidationErrorsAsString => ValidationErrors.Select(x => x.ToString()).ToList();

        [JsonProperty("has_student_viewed_latest")]
        public bool HasStudentViewedLatest { get; set; }

        [JsonProperty("created_at")] [JsonConverter(typeof(UnixTimeToDateTimeConverter))] public DateTime CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(UnixTimeToDateTimeConverter))]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty("completed_at")]
        [JsonConverter(typeof(UnixTimeToDateTimeConverter))]
        public DateTime? CompletedAt { get; set; }

        [JsonProperty("status_history")] public List<UserChallengeStatus> StatusHistory { get; set; }

        /// <summary>
        /// The defaults give non-null collections and Data, mark the latest state as viewed, and
        /// leave the optional timestamps unset.
        /// </summary>
        public UserChallengeEntity()
        {
            Comments = new List<CommentEntity>();
            Data = new UserChallengeCustomData();
            ValidationErrors = new List<ValidationResult>();
            StatusHistory = new List<UserChallengeStatus>();
            HasStudentViewedLatest = true;
            UpdatedAt = null;
            CompletedAt = null;
        }

        /// <summary>
        /// Overloads rather than overrides Equals. It compares ids, status, Data, the viewed flag
        /// and timestamps, but ignores comments, world name, validation errors and history, and it
        /// throws if the argument is null.
        /// </summary>
        public bool Equals(UserChallengeEntity challenge)
        {
            return ID == challenge.ID &&
                   ChallengeID == challenge.ChallengeID &&
                   WorldID == challenge.WorldID &&
                   StudentID == challenge.StudentID &&
                   Data.Equals(challenge.Data) &&
                   Status == challenge.Status &&
                   HasStudentViewedLatest == challenge.HasStudentViewedLatest &&
                   CreatedAt == challenge.CreatedAt &&
                   UpdatedAt == challenge.UpdatedAt &&
                   CompletedAt == challenge.CompletedAt;
        }

        /// <summary>
        /// Newtonsoft ShouldSerialize pattern: status history is read from JSON but never written
        /// back.
        /// </summary>
        [UsedImplicitly]
        public bool ShouldSerializeStatusHistory()
        {
            return false;
        }
    }
}
