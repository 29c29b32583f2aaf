/*
 * Decides whether the current challenge's minimum introduction word count is met, reading the
 * rules from the challenge provider and the introduction from the text entry manager. Only the
 * latest version of the first entry marked as an introduction is counted.
 */
using System.Linq;
using JetBrains.Annotations;
using TextManagement;
using Utils;

namespace Database.Rules.Prerequisites
{
    public class IntroTextMinWords : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly ITextEntryManager textEntryManager;

        [UsedImplicitly]
        public IntroTextMinWords(IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
        }

        public ValidationResult Validate()
        {
            var minIntroWordCount = challengeProvider.CurrentChallenge.Rules.MinIntroWordCount;
            
            // A minimum of zero or less, or an optional introduction, skips the check.
            if (minIntroWordCount <= 0 || !challengeProvider.CurrentChallenge.Rules.MandatoryIntro)
            {
                return ValidationResult.None;
            }
            
            var intro = textEntryManager.GetEntries(x => x.IsIntroduction).FirstOrDefault();
            // A missing introduction has no words and so fails any positive minimum.
            if (intro == null)
            {
                return ValidationResult.IntroTextDoesNotMeetMinimumWords;
            }
            var latestIntro = intro.Latest();

            // Passes only when a latest version exists and reaches the minimum; with a minimum of
            // 30, 29 words fail.
            return latestIntro != null && 
                   latestIntro.StudentText.WordCount() >= minIntroWordCount 
                    ? ValidationResult.None 
                    : ValidationResult.IntroTextDoesNotMeetMinimumWords;
        }
    }
}
