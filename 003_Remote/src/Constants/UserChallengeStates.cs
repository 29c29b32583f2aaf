/*
 * States a user challenge can be in, each tagged with a Description key string; NONE has no
 * Description attribute, so any Description lookup finds nothing for it.
 */
using System.ComponentModel;

namespace Constants
{
    public enum UserChallengeStates
    {
        [Description("Challenge_progress")]
        IN_PROGRESS,
        [Description("Challenge_completed")]
        COMPLETED,
        [Description("Challenge_need_revision")]
        NEED_REVISION,
        [Description("Challenge_waiting_for_validation")]
        WAITING_FOR_VALIDATION,
        [Description("Challenge_failed")]
        FAILED,
        [Description("Challenge_new")]
        NEW,
        NONE
    }
}
