/*
 * Opens Léa's challenge list through MainMenuGame, optionally after a seed callback has edited the
 * fake server's challenges and user challenges. It then reads the titles of each named group with
 * Texts. ClickIn clicks a button inside the entry found by its title, and the tests check the
 * scene, section or play-mode state that follows. The last test builds ChallengeCombo objects
 * directly, without a game, to check which states allow world editing.
 */
using System.Linq;
using Constants;
using MainMenu;
using Newtonsoft.Json.Linq;
using PlayMode;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Users;
using Xunit;

namespace Constellation.Tests.MainMenu
{
    public class ChallengesTests
    {
        /// <summary>
        /// The seed callback is handed to MainMenuGame.Open with the Store, so changes it makes are
        /// in place when the list below is read.
        /// </summary>
        private static GameSession MyChallenges(System.Action<Server.Store> seed = null)
        {
            var game = MainMenuGame.Open("lea", "lea123", seed);
            game.Open("myChallengesBtn", "SingleChallenge(Clone)");
            game.Frames(5);
            return game;
        }

        [Fact]
        public void NewCorrectionsComeFirstThenOngoingWorkWithHiddenAndClosedChallengesLeftOut()
        {
            using var game = MyChallenges();
            // With the default data, two corrected works come first, one ongoing work follows, and
            // the hidden and closed challenges appear nowhere in the shown text.
            Assert.Equal(new[] { "L'île mystérieuse", "Le village du nord" }, game.Texts("newlyCorrectedGroup", "titleField"));
            Assert.Equal(new[] { "La forêt enchantée" }, game.Texts("ongoingGroup", "titleField"));
            var shown = game.Show();
            Assert.DoesNotContain("Défi en préparation", shown);
            Assert.DoesNotContain("Le château (fermé)", shown);
        }

        [Fact]
        public void SeenCorrectionsWaitingWorkNewChallengesAndClosedCompletedWorkHaveTheirGroups()
        {
            using var game = MyChallenges(store =>
            {
                var byId = store.UserChallenges.ToDictionary(x => (int)x["id"]);
                // Marking user challenges 31 and 32 viewed and putting 30 in
                // WAITING_FOR_VALIDATION moves them from the new-corrections and ongoing groups
                // into needRevision, public and waiting below.
                byId[31]["has_student_viewed_latest"] = byId[32]["has_student_viewed_latest"] = true;
                byId[30]["status"] = "WAITING_FOR_VALIDATION";
                // A visible, open challenge in class 10 with no user challenge of Léa's is
                // expected in newGroup.
                store.Challenges.Add(new JObject { ["id"] = 26, ["classroom_id"] = 10, ["name"] = "Nouveau défi", ["description"] = "",
                    ["status"] = "OPEN", ["is_visible"] = true, ["is_highlighted"] = false, ["rules"] = new JObject() });
                // Completed work by student 2 on challenge 24 is expected to bring its closed
                // challenge into publicGroup, next to the other completed work.
                store.UserChallenges.Add(new JObject { ["id"] = 35, ["challenge_id"] = 24, ["world_id"] = 40, ["student_id"] = 2, ["status"] = "COMPLETED",
                    ["comments"] = new JArray(), ["data"] = new JObject(), ["has_student_viewed_latest"] = true, ["status_history"] = new JArray() });
            });
            Assert.Equal(new[] { "L'île mystérieuse" }, game.Texts("needRevisionGroup", "titleField"));
            Assert.Equal(new[] { "Le château (fermé)", "Le village du nord" }, game.Texts("publicGroup", "titleField"));
            Assert.Equal(new[] { "La forêt enchantée" }, game.Texts("waitingGroup", "titleField"));
            Assert.Equal(new[] { "Nouveau défi" }, game.Texts("newGroup", "titleField"));
        }

        [Fact]
        public void ChallengeInfoOpensFromTheChallengesBlockForTheChallengeOfThatBlock()
        {
            using var game = MyChallenges();
            // The first info button belongs to the first block, L'île mystérieuse, and opens the
            // ChallengeInfos section.
            game.Open("challengeInfoBtn", "ChallengeInfoPrefab(Clone)");
            Assert.Equal(MainMenuSections.ChallengeInfos, game.Section());
            Assert.Equal(new[] { "L'île mystérieuse" }, game.Texts("ChallengeInfoPrefab(Clone)", "title"));
            game.Do("click MainMenuGoBackBtn");
            // The "#3" suffix addresses another challengeInfoBtn instance, the one expected to
            // belong to La forêt enchantée's block.
            game.Open("challengeInfoBtn#3", "ChallengeInfoPrefab(Clone)");
            Assert.Equal(new[] { "La forêt enchantée" }, game.Texts("ChallengeInfoPrefab(Clone)", "title"));
        }

        [Fact]
        public void WorkToReviseOpensInTheWorldEditor()
        {
            using var game = MyChallenges();
            // Work that needs revision opens in the world editor, while the ongoing work in the
            // next test opens in play mode.
            game.ClickIn("L'île mystérieuse", "playButton");
            game.Until(() => game.Scene == "WorldEditor", "the world editor");
        }

        [Fact]
        public void OngoingWorkOpensInPlayMode()
        {
            using var game = MyChallenges();
            game.ClickIn("La forêt enchantée", "playButton");
            game.Until(() => game.Scene == "PlayMode", "play mode");
        }

        [Fact]
        public void ExploringCorrectedWorkOpensPlayModeInRevision()
        {
            using var game = MyChallenges();
            game.ClickIn("Le village du nord", "exploreButton");
            game.Until(() => game.Scene == "PlayMode", "play mode");
            // Exploring a corrected work also sets the resolved play-mode state to Revision.
            Assert.Equal(PlayModeState.Revision, game.Resolve<PlayModeState>());
        }

        [Fact]
        public void OnlyTheStudentsOwnNewUnstartedOrRevisedWorkIsEditable()
        {
            var lea = new Student(new UserEntity { ID = 2 });
            // The student defaults to 2, Léa's own id; passing another id makes the work someone
            // else's.
            bool Editable(UserChallengeStates state, int student = 2) =>
                new ChallengeCombo(new ChallengeEntity(), new UserChallengeEntity { StudentID = student, UserChallengeState = state }, lea).AllowsWorldEditing;

            Assert.True(Editable(UserChallengeStates.NEW) && Editable(UserChallengeStates.NONE) && Editable(UserChallengeStates.NEED_REVISION));
            Assert.False(Editable(UserChallengeStates.IN_PROGRESS) || Editable(UserChallengeStates.WAITING_FOR_VALIDATION)
                || Editable(UserChallengeStates.COMPLETED) || Editable(UserChallengeStates.FAILED));
            // Even in NEED_REVISION, work belonging to student 3 is not editable by Léa.
            Assert.False(Editable(UserChallengeStates.NEED_REVISION, 3));
        }
    }
}
