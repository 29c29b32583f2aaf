/*
 * Returns ExceedsMaximumWords when the world's word count is above the challenge's maximum; a
 * maximum of zero or less disables the check. Example: a maximum of 200 passes at 200 words and
 * fails at 201.
 */
using Worlds.Interfaces;

namespace Database.Rules.Prerequisites
{
    public class MaximumWords : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly IWorld world;

        public MaximumWords(IChallengeProvider challengeProvider, IWorld world)
        {
            this.challengeProvider = challengeProvider;
            this.world = world;
        }
        
        public ValidationResult Validate()
        {
            var maxWordCount = challengeProvider.CurrentChallenge.Rules.MaxWordCount;
            
            if (maxWordCount <= 0)
            {
                return ValidationResult.None;
            }

            return world.WordCount <= maxWordCount ? ValidationResult.None : ValidationResult.ExceedsMaximumWords;
        }
    }
}
