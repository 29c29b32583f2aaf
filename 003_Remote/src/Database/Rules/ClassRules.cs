/*
 * Class-wide settings; Themes starts empty and TutorialShownOnFirstRun starts true.
 */
using System.Collections.Generic;

namespace Database.Rules
{
    public class ClassRules
    {
        public int KidFriendlyLevel;
        public bool TutorialShownOnFirstRun = true;
        public List<int> Themes = new List<int>();
    }
}
