/*
 * Supplies the three fixed challenges shown in demo mode, each built lazily on first access and
 * cached in a backing field. Names and descriptions are looked up through the localization manager
 * when a challenge is built, so a cached challenge keeps the language that was active at that
 * moment. The constructor subscribes to logout and language-change events, and both clear the
 * cache, so the next read rebuilds each challenge with current translations. All three belong to
 * classroom 1 and are open and visible.
 */
using System.Collections.Generic;
using Database.Rules;
using I2.Loc;
using Remote;
using Remote.WebServices.Responses.DataModels;
using Worlds.Data;


namespace Demo.Data
{
    public class DemoChallenges
    {
        /// <summary>
        /// Backing fields for the lazy properties. Null means not built yet; the getters set them
        /// and RefreshWorlds resets them.
        /// </summary>
        private ChallengeEntity blankChallengeForYoungerStudents;
        private ChallengeEntity inProgressHistoricalChallenge;
        private ChallengeEntity needReworkChallengeForOlderStudents;

        /// <summary>
        /// Both subscriptions lead to the same reset, so switching language mid-session yields
        /// freshly translated challenges on the next property read.
        /// </summary>
        public DemoChallenges(ILoginManager loginManager, App.ILanguageManager languageManager)
        {
            loginManager.OnLogout += (sender, args) => RefreshWorlds();
            languageManager.LanguageChangeEvent += (sender, args) => RefreshWorlds();
        }

        /// <summary>
        /// ??= builds the entity only while the field is null, so repeated reads return the same
        /// instance until RefreshWorlds runs.
        /// </summary>
        public ChallengeEntity BlankChallengeForYoungerStudents => blankChallengeForYoungerStudents ??= new ChallengeEntity
        {
            ID = 1,
            Name = LocalizationManager.GetTranslation("demo_challenges_BlankChallengeForYoungerStudents_Name"),
            Description = LocalizationManager.GetTranslation("demo_challenges_BlankChallengeForYoungerStudents_Description"),
            ChallengeStatus = Constants.ChallengeStatus.OPEN,
            ClassroomID = 1,
            Rules = new ChallengeRules
            {
                SubWorldsAllowed = false
            },
            IsVisible = true
        };

        public ChallengeEntity InProgressHistoricalChallenge => inProgressHistoricalChallenge ??= new ChallengeEntity
        {
            ID = 3,
            Name = LocalizationManager.GetTranslation("demo_challenges_InProgressHistoricalChallenge_Name"),
            Description = LocalizationManager.GetTranslation("demo_challenges_InProgressHistoricalChallenge_Description"),
            ChallengeStatus = Constants.ChallengeStatus.OPEN,
            ClassroomID = 1,
            Rules = new ChallengeRules
            {
                SubWorldsAllowed = false
            },
            IsVisible = true
        };

        /// <summary>
        /// Unlike the other two, this challenge also sets a small sub-world size and one chapter
        /// rule for a single environment.
        /// </summary>
        public ChallengeEntity NeedReworkChallengeForOlderStudents => needReworkChallengeForOlderStudents ??= new ChallengeEntity
        {
            ID = 2,
            Name = LocalizationManager.GetTranslation("demo_challenges_InProgressChallengeForOlderStudents_Name"),
            Description = LocalizationManager.GetTranslation("demo_challenges_InProgressChallengeForOlderStudents_Description"),
            ChallengeStatus = Constants.ChallengeStatus.OPEN,
            ClassroomID = 1,
            Rules = new ChallengeRules
            {
                SubWorldsAllowed = false,
                SubWorldSize = SubWorldSize.Small,
                ChapterRules = new List<ChapterRules>
                {
                    new ChapterRules
                    {
                        EnvironmentId = 15,
                    },
                },
            },
            IsVisible = true
        };

        /// <summary>
        /// Creates a new list on every read but fills it with the cached instances. The order is
        /// blank, rework, historical, which is ID 1, 2, 3.
        /// </summary>
        public List<ChallengeEntity> All => new List<ChallengeEntity>
            {BlankChallengeForYoungerStudents, NeedReworkChallengeForOlderStudents, InProgressHistoricalChallenge};

        /// <summary>
        /// Only clears the fields. Nothing is rebuilt until a property is read again.
        /// </summary>
        private void RefreshWorlds()
        {
            blankChallengeForYoungerStudents = null;
            inProgressHistoricalChallenge = null;
            needReworkChallengeForOlderStudents = null;
        }
    }
}
