/*
 * Decides whether a text entry has teacher feedback that is newer than the current user's most
 * recent submission to a teacher. The nested Zenject factory supplies the TextEntry for each call,
 * and the container supplies the challenge provider.
 */
using Commands;
using Database.Rules;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Zenject;

namespace TextManagement.Command
{
    public class HasRecentCommentCommand : ICommand<bool>
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly TextEntry textEntry;

        public HasRecentCommentCommand(TextEntry textEntry, IChallengeProvider challengeProvider)
        {
            this.textEntry = textEntry;
            this.challengeProvider = challengeProvider;
        }

        public bool Execute()
        {
            var revision = textEntry.Latest(x => !string.IsNullOrEmpty(x.TeacherComment));
            // No revision with a teacher comment means there is nothing to flag.
            if (revision == null)
            {
                return false;
            }
            
            var mostRecentTeacherSubmissionDate = UserChallengeUtils.GetMostRecentTeacherSubmissionDate(challengeProvider.CurrentUserChallenge);

            // The comparison is strictly later, so a comment corrected at exactly the submission
            // time does not count as recent.
            return revision.CorrectedOn > mostRecentTeacherSubmissionDate;
        }

        public class Factory : PlaceholderFactory<TextEntry, HasRecentCommentCommand>
        {
        }
    }
}
