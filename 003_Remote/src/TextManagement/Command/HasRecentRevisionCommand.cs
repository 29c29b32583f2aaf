/*
 * Reports whether the text entry has a teacher-corrected revision newer than the most recent
 * teacher submission date of the current user challenge. Execute returns false when no revision
 * carries a correction, and a correction dated exactly on the submission date also counts as not
 * recent, because the comparison is strict.
 */
using Database.Rules;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Zenject;
using Commands;

namespace TextManagement.Command
{
	public class HasRecentRevisionCommand : ICommand<bool>
	{
		private readonly IChallengeProvider challengeProvider;
		private readonly TextEntry textEntry;

		public HasRecentRevisionCommand(TextEntry textEntry, IChallengeProvider challengeProvider)
		{
			this.textEntry = textEntry;
			this.challengeProvider = challengeProvider;
		}
		
		public bool Execute()
		{
			var mostRecentCorrectedRevision = textEntry.Latest(x=>!string.IsNullOrEmpty(x.TeacherCorrection));
			if (mostRecentCorrectedRevision == null)
			{
				return false;
			}
			
			var mostRecentTeacherSubmissionDate = UserChallengeUtils.GetMostRecentTeacherSubmissionDate(challengeProvider.CurrentUserChallenge);
			return mostRecentCorrectedRevision.CorrectedOn > mostRecentTeacherSubmissionDate;
		}

		public class Factory : PlaceholderFactory<TextEntry, HasRecentRevisionCommand>
		{
		}
	}
}
