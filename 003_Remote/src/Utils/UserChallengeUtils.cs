using System;
using System.Linq;
using Constants;
using Remote.WebServices.Responses.DataModels;

namespace Utils
{
    /// <summary>
    /// A null challenge, a null history or no WAITING_FOR_VALIDATION entry all give
    /// DateTime.MinValue. With several entries, the latest date wins.
    /// </summary>
    public static class UserChallengeUtils
    {
        /// <summary>
        /// When the student last handed the challenge in to the teacher (DateTime.MinValue if never).
        /// </summary>
        public static DateTime GetMostRecentTeacherSubmissionDate(UserChallengeEntity userChallenge) =>
            userChallenge?.StatusHistory?
                .Where(x => x.Status == UserChallengeStates.WAITING_FOR_VALIDATION)
                .Select(x => x.Date)
                .DefaultIfEmpty(DateTime.MinValue)
                .Max() ?? DateTime.MinValue;
    }
}
