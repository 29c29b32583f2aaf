/*
 * Open or closed challenge state, each tagged with a Description key.
 */
using System.ComponentModel;

namespace Constants
{
    public enum ChallengeStatus
    {
        [Description("Challenge_open")]
        OPEN,
        [Description("Challenge_close")]
        CLOSE
    }
}
