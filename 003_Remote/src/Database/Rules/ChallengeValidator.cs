/*
 * Runs each injected prerequisite in list order and collects every result other than None. An
 * empty list means all checks passed, and results keep the order of the prerequisite list.
 */
using System.Collections.Generic;
using Database.Rules.Prerequisites;
using Constants;
using UnityEngine;

namespace Database.Rules
{
    public class ChallengeValidator
    {
        private readonly List<IPrerequisite> prerequisites;

        public ChallengeValidator(List<IPrerequisite> prerequisites)
        {
            this.prerequisites = prerequisites;
        }
        
        public List<ValidationResult> Validate(ChallengeRules challengeRules)
        {
            var results = new List<ValidationResult>();

            foreach (var t in prerequisites)
            {
                var result = t.Validate();
                if (result != ValidationResult.None)
                {
                    results.Add(result);
                }
            }

            return results;
        }
    }
}
