/*
 * Returns DoesNotMeetMinimumWords when the world's word count is below the challenge's minimum; a
 * minimum of zero or less disables the check. Example: a minimum of 100 passes at 100 words and
 * fails at 99.
 */
using Worlds.Interfaces;

namespace Database.Rules.Prerequisites
{
    public class MinimumWords : IPrerequisite
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly IWorld world;

        public MinimumWords(IChallengeProvider challengeProvider, IWorld world)
        {
            this.challengeProvider = challengeProvider;
            this.world = world;
        }
        
        public ValidationResult Validate()
        {
            var minWordCount = challengeProvider.CurrentChallenge.Rules.MinWordCount;
            
            if (minWordCount <= 0)
            {
                return ValidationResult.None;
            }

            return world.WordCount >= minWordCount ? ValidationResult.None : ValidationResult.DoesNotMeetMinimumWords;
        }
    }
}
