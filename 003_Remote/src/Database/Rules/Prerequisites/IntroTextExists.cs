/*
 * Returns IntroTextDoesNotExist only when the current challenge requires an intro and the text
 * entry manager holds no entry flagged as an introduction; otherwise it returns None. Word limits
 * are left to the separate min and max intro checks.
 */
using System.Linq;
using TextManagement;

namespace Database.Rules.Prerequisites
{
    public class IntroTextExists : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly ITextEntryManager textEntryManager;

        public IntroTextExists(IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
        }
        
        public ValidationResult Validate()
        {
            if (!challengeProvider.CurrentChallenge.Rules.MandatoryIntro)
            {
                return ValidationResult.None;
            }
            var introductions = textEntryManager.GetEntries(x => x.IsIntroduction).ToList();
            return introductions.Count == 0 ? ValidationResult.IntroTextDoesNotExist : ValidationResult.None;
        }
    }
}
