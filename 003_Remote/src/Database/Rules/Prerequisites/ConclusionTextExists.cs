/*
 * Returns ConclusionTextDoesNotExist only when the current challenge requires a conclusion and the
 * text entry manager holds no entry flagged as a conclusion; otherwise it returns None. Word
 * limits are left to the separate min and max conclusion checks.
 */
using TextManagement;
using System.Linq;

namespace Database.Rules.Prerequisites
{
    public class ConclusionTextExists : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly ITextEntryManager textEntryManager;

        public ConclusionTextExists(IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
        }

        public ValidationResult Validate()
        {
            if (!challengeProvider.CurrentChallenge.Rules.MandatoryConclusion)
            {
                return ValidationResult.None;
            }
            var conclusions = textEntryManager.GetEntries(x => x.IsConclusion).ToList();
            return conclusions.Count == 0 ? ValidationResult.ConclusionTextDoesNotExist : ValidationResult.None;
        }
    }
}
