/*
 * Covers the screenshot canvas, the editor's tutorial slides and its debug console through the
 * game session. Slide texts are read from active TMP fields and compared with I2 localization
 * terms, so the checks follow the current translation.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static Constellation.Tests.WorldEditor.WorldEditorTests;

namespace Constellation.Tests.WorldEditor
{
    /// <summary>Screenshots, the editor's tutorial slides and its debug console.</summary>
    public class ScreenshotTutorialAndConsoleTests
    {
        /// <summary>
        /// Returns the term's text in the current I2 language.
        /// </summary>
        private static string Term(string term) => I2.Loc.LocalizationManager.GetTranslation(term);

        /// <summary>
        /// Takes the first active TMP text with that name, so inactive copies with the same name
        /// are skipped.
        /// </summary>
        private static string Text(string name) =>
            UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>().First(t => t.name == name && t.gameObject.activeInHierarchy).text;

        [Fact]
        public void AScreenshotLandsInTheGalleryFolderAndTheBearSaysSo()
        {
            // Points HOME at a temporary folder that has a Desktop, because the gallery folder is
            // checked under it; finally restores HOME and deletes the folder.
            var home = Environment.GetEnvironmentVariable("HOME");
            var temp = Directory.CreateTempSubdirectory("shots").FullName;
            Directory.CreateDirectory(Path.Combine(temp, "Desktop"));
            Environment.SetEnvironmentVariable("HOME", temp);
            try
            {
                using var game = OpenChallenge();
                game.Do("click screenshotButton");
                game.Until(() => game.Shows("takeScreenshotBtn"), "the screenshot canvas");
                // Cancelling closes the canvas without taking a picture.
                game.Do("click cancelScreenshotBtn");
                Assert.False(game.Shows("ScreenshotCanvas(Clone)"));
                game.Do("click screenshotButton");
                game.Until(() => game.Shows("takeScreenshotBtn"), "the screenshot canvas");
                game.Do("click toggleChallengeName");
                game.Do("type userTextField Mon île");
                // Toggling the challenge name hides its field, and the note typed into
                // userTextField shows in userNoteField.
                Assert.False(game.Shows("challengeNameField"));
                Assert.Equal("Mon île", Text("userNoteField"));
                game.Do("click takeScreenshotBtn");
                game.Until(() => game.Shows("SmallBearPopUp(Clone)"), "the bear popup");
                Assert.Equal("Photo prise! Tu la trouveras dans le dossier ConstellationOurs.", Text("PopupText"));
                Assert.Single(Directory.GetFiles(Path.Combine(temp, "Desktop", "ConstellationOurs"), "Screenshot_*.png"));
                Assert.False(game.Shows("ScreenshotCanvas(Clone)"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void TheTeacherSeesTheEditorTutorialAtHerFirstOpeningAndNotAgain()
        {
            using var game = new GameSession();
            PlayFirstChallenge(game, "prof", "prof123", "headerButton", "editButton");
            game.Until(() => game.Shows("textField") && Text("textField") == Term("tutorial_we_basic"), "the first slide");
            game.Do("click nextBtn");
            Assert.Equal(Term("tutorial_we_subworlds"), Text("textField"));
            game.Do("click nextBtn");
            Assert.Equal(Term("tutorial_we_conclusion"), Text("textField"));
            game.Do("click finishBtn");
            Assert.False(game.Shows("SlidesTutoPrefab(Clone)"));
            // Seen phases are stored in user 1's data; waiting for a non-empty TutorialPhases list
            // means the second opening can read them.
            game.Until(() => ((JArray)game.Store.Users.First(x => (int)x["id"] == 1)["data"]["TutorialPhases"]).Count > 0, "the seen phases saved");
            game.Do("click saveAndPlayButton");
            game.Until(() => game.Shows("goToWorldEditBtn"), "play mode");
            game.Do("click goToWorldEditBtn");
            game.Until(() => game.Scene == "WorldEditor" && game.Shows("WordCountView"), "the editor again");
            // Ninety frames give the slides time to appear; they must not.
            game.Frames(90);
            Assert.False(game.Shows("SlidesTutoPrefab(Clone)"));
        }

        [Fact]
        public void TheDemoEditorShowsItsTutorialOnceTheTeachersCommentIsRead()
        {
            using var game = new GameSession();
            game.Until(() => game.Shows("demoBtn"), "the login screen");
            // Thirty frames let the login screen settle before the demo button is clicked.
            game.Frames(30);
            game.Do("click demoBtn");
            game.Until(() => game.Shows("finishBtn"), "the demo slides");
            game.Do("click finishBtn");
            game.Until(() => game.Shows("myChallengesBtn"), "the main menu");
            game.Do("click myChallengesBtn");
            game.Until(() => game.Shows("playButton"), "the demo challenges");
            game.Frames(30);
            game.Do("click playButton");
            game.Until(() => game.Shows("closeBtn"), "the teacher's comment");
            game.Do("click closeBtn");
            game.Until(() => game.Shows("textField"), "the demo slide");
            Assert.Equal(Term("tutorial_we_demo"), Text("textField"));
            game.Do("click finishBtn");
            Assert.False(game.Shows("SlidesTutoPrefab(Clone)"));
        }

        [Fact]
        public void TheDebugConsoleOfTheEditorAddsObjects()
        {
            using var game = OpenChallenge();
            game.Do("console CreateFishTrucks two");
            // With a non-numeric count, the output shows the command after a question mark; with
            // 2, two house_small clones appear.
            Assert.Contains("? console CreateFishTrucks two", game.Output.ToString());
            game.Do("console CreateFishTrucks 2");
            game.Until(() => UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Count(t => t.name == "house_small(Clone)") == 2, "the two houses");
        }
    }
}
