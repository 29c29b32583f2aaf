/*
 * Holds the work state and optional general comment that TeacherCorrectionManager applies when a
 * work is finished.
 */
namespace PlayMode.TeacherCorrection
{
    public class FinishWorkModel
    {
        public Constants.UserChallengeStates WorkState { get; set; }
        public string GeneralComment { get; set; }
    }
}
