using System.Linq;
using TextManagement;
using Utils;

namespace Database.Rules.Prerequisites
{
    public class ConclusionTextMaxWords : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly ITextEntryManager textEntryManager;

        public ConclusionTextMaxWords(IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
        }

        public ValidationResult Validate()
        {
            var maxConclusionWorkCount = challengeProvider.CurrentChallenge.Rules.MaxConclusionWordCount;
            
            if (maxConclusionWorkCount <= 0 || !challengeProvider.CurrentChallenge.Rules.MandatoryConclusion)
            {
                // This check is ignored.
                return ValidationResult.None;
            }
            
            var conclusion = textEntryManager.GetEntries(x => x.IsConclusion).FirstOrDefault();

            if (conclusion == null)
            {
                // At this point we cannot be sure whether the conclusion exists. We will not flag this as an error.
                // The ConclusionTextExists check will fail if there is no conclusion.
                return ValidationResult.None;
            }

            var latestConclusion = conclusion.Latest();
            return latestConclusion != null && 
                   latestConclusion.StudentText.WordCount() <= maxConclusionWorkCount 
                       ? ValidationResult.None 
                       : ValidationResult.ConclusionTextExceedsMaximumWords;
        }
    }
}
