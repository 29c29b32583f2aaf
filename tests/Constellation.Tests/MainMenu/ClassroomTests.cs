/*
 * Drives the classroom screens through MainMenuGame as Léa, the teacher prof or Tom. People and
 * classes are picked by name with ClickIn, and waits use the text dump from Show or the names of
 * shown objects. Checks cover the section, which buttons are offered, the scene change to play
 * mode, the class chosen in the classroom manager, and class membership recorded in the fake
 * server's Store.
 */
using System.Linq;
using global::MainMenu;
using Users.Interfaces;
using Xunit;

namespace Constellation.Tests.MainMenu
{
    public class ClassroomTests
    {
        [Fact]
        public void ClassmateButtonOpensTheTeachersWorldsThatAStudentOnlyPlays()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            game.Open("myClassroomBtn", "ClassmateBtn(Clone)");
            // Show returns "field: value" text, so this waits until some field reads "1", the
            // teacher's world count on the button.
            game.Until(() => game.Show().Contains("text: 1"), "the teacher's world count");
            game.ClickIn("Mme Tremblay", "button");
            game.Until(() => game.Shows("ManagerWorldBlockPrefab(Clone)"), "the teacher's worlds");
            Assert.Equal(MainMenuSections.ClassmateChallenge, game.Section());
            Assert.Contains("title: Les défis de Mme Tremblay", game.Show());
            game.Do("click headerButton");
            game.Frames(30);
            // After 30 frames the student must see neither an edit nor a trash button on the
            // teacher's worlds; they are only played.
            Assert.False(game.Shows("editButton") || game.Shows("trashButton"));
            game.Do("click classroomPlayButton");
            game.Until(() => game.Scene == "PlayMode", "the teacher's world in play mode");
        }

        [Fact]
        public void TeacherOpensAStudentsStartedChallengeInPlayMode()
        {
            using var game = MainMenuGame.Open("prof", "prof123");
            game.Open("myClassroomBtn", "ClassmateBtn(Clone)");
            // The teacher sees Léa's started challenge and plays it directly from her page.
            game.Until(() => game.Show().Contains("nameField: Léa"), "Léa's button");
            game.ClickIn("Léa", "button");
            game.Until(() => game.Show().Contains("titleField: La forêt enchantée"), "Léa's started challenge");
            game.Do("click playButton");
            game.Until(() => game.Scene == "PlayMode", "play mode");
        }

        [Fact]
        public void StudentSeesAClassmatesCompletedWorkThenGoesFromTheTeachersWorldsToHisChallenges()
        {
            using var game = MainMenuGame.Open("tom", "tom123");
            game.Open("myClassroomBtn", "ClassmateBtn(Clone)");
            game.Until(() => game.Show().Contains("nameField: Léa"), "Léa's button");
            game.ClickIn("Léa", "button");
            game.Until(() => game.Show().Contains("titleField: Le village du nord"), "Léa's work");
            // Tom sees only Léa's completed work; her started challenge is not in the classmates'
            // group.
            Assert.Equal(new[] { "Le village du nord" }, game.Texts("classmateChallengesGroup", "titleField"));
            game.Do("click MainMenuGoBackBtn");
            game.Until(() => game.Shows("MyClassroomPrefab(Clone)"), "his classroom");
            game.ClickIn("Mme Tremblay", "button");
            // From the teacher's worlds, this button switches to Tom's own MyChallenges section.
            game.Open("goToWritingBtn", "WorldsAndChallenges(Clone)");
            Assert.Equal(MainMenuSections.MyChallenges, game.Section());
        }
    
        [Fact]
        public void StudentChoosesHisOtherClass()
        {
            using var game = MainMenuGame.Open("tom", "tom123");
            game.Do("click ChangeClassroomBtn");
            game.Until(() => game.Show().Contains("title: Atelier privé"), "his classes");
            // Classes are found by title, and each button's name includes the class name it
            // belongs to.
            game.ClickIn("Atelier privé", "ClassroomButtonPrefab(Clone) - Atelier privé");
            game.Do("click confirmButton");
            // CurrentClassroom can be null while it changes, hence the null-conditional check on
            // the id.
            game.Until(() => game.Resolve<IClassroomManager>().CurrentClassroom?.ID == 11, "the chosen class");
            game.Until(() => !game.Shows("ChooseClassroomPopup(Clone)"), "the popup closed");
        }

        [Fact]
        public void StudentJoinsAClassByItsCode()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            game.Open("ChangeClassroomBtn", "addClassroomButton");
            game.Open("addClassroomButton", "codeInput");
            game.Do("type textInput PRIVE7");
            game.Frames(30);
            game.Do("click confirmBtn");
            // Joining with PRIVE7 is checked in the Store by Léa (id 2) having a status in class
            // 11, then in the class list shown.
            game.Until(() => game.Store.StatusIn(game.Store.Classrooms.Single(c => (int)c["id"] == 11), 2) != null, "Léa in class 11");
            game.Until(() => game.Show().Contains("title: Atelier privé"), "her classes with the new one");
        }
    }
}
