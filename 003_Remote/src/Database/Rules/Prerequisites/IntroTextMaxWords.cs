using System.Linq;
using TextManagement;
using Utils;

namespace Database.Rules.Prerequisites
{
    public class IntroTextMaxWords : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly ITextEntryManager textEntryManager;

        public IntroTextMaxWords(IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.textEntryManager = textEntryManager;
        }
        
        public ValidationResult Validate()
        {
            var maxIntroWordCount = challengeProvider.CurrentChallenge.Rules.MaxIntroWordCount;
            
            if (maxIntroWordCount <= 0 || !challengeProvider.CurrentChallenge.Rules.MandatoryIntro)
            {
                // This check is ignored.
                return ValidationResult.None;
            }
            
            var intro = textEntryManager.GetEntries(x => x.IsIntroduction).FirstOrDefault();

            if (intro == null)
            {
                // At this point we cannot be sure whether the intro exists. We will not flag this as an error.
                // The IntroTextExists check will fail if there is no intro.
                return ValidationResult.None;
            }

            var latestIntro = intro.Latest();
            return latestIntro != null && 
                   latestIntro.StudentText.WordCount() <= maxIntroWordCount
                       ? ValidationResult.None 
                       : ValidationResult.IntroTextExceedsMaximumWords;
        }
    }
}
