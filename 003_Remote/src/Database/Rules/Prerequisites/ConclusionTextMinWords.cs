/*
 * Decides whether the current challenge's minimum conclusion word count is met, reading the rules
 * from the challenge provider and the conclusion from the text entry manager. Only the latest
 * version of the first entry marked as a conclusion is counted.
 */
using System.Linq;
using TextManagement;
using Utils;

namespace Database.Rules.Prerequisites
{
    public class ConclusionTextMinWords : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly ITextEntryManager textEntryManager;

        public ConclusionTextMinWords(IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
        }

        public ValidationResult Validate()
        {
            var minConclusionWordCount = challengeProvider.CurrentChallenge.Rules.MinConclusionWordCount;
            
            // A minimum of zero or less, or a conclusion that is not mandatory, turns the check
            // off.
            if (minConclusionWordCount <= 0 || !challengeProvider.CurrentChallenge.Rules.MandatoryConclusion)
            {
                return ValidationResult.None;
            }
            
            var conclusion = textEntryManager.GetEntries(x => x.IsConclusion).FirstOrDefault();
            // With no conclusion entry there are no words, so a positive minimum cannot be met and
            // the check fails.
            if (conclusion == null)
            {
                return ValidationResult.ConclusionTextDoesNotMeetMinimumWords;
            }
            var latestConclusion = conclusion.Latest();

            // A null latest version also fails; otherwise the count must reach the minimum, so a
            // minimum of 50 passes at 50 words and fails at 49.
            return latestConclusion != null && 
                   latestConclusion.StudentText.WordCount() >= minConclusionWordCount 
                       ? ValidationResult.None 
                       : ValidationResult.ConclusionTextDoesNotMeetMinimumWords;
        }
    }
}
