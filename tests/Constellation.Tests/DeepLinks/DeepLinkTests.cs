using System;
using System.IO;
using System.Text;
using App;
using FenriRio.UniversalDeepLinking;
using MainMenu;
using Newtonsoft.Json;
using Remote.WebServices.Responses.MixedEntities;
using SceneChange;
using Users.Interfaces;
using Xunit;

namespace Constellation.Tests.DeepLinks
{
    // The game's side of the deep-link jobs: links handed to DeepLinkManager as the start, the file watcher or
    // the platform provider hand them on, then DeepLinkHandler's login and scene branches.
    public class DeepLinkTests
    {
        /// <summary>
        /// Compares against the translation for the current language, not a fixed English string.
        /// </summary>
        private static bool ShowsBadDeeplink(GameSession game) => game.Show().Contains(I2.Loc.LocalizationManager.GetTranslation("error_bad_deeplink"));

        /// <summary>
        /// The state JSON is UTF-8 encoded, Base64 encoded, then URI-escaped, because Base64 output
        /// can hold '+', '/' and '='. The default code is code-lea, which pairs with user 2.
        /// </summary>
        private static string Link(string state, string code = "code-lea") =>
            "constellation://login?code=" + code + "&state=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(state)));

        /// <summary>
        /// Gives default(T) when the lookup throws, such as 0 for an ID while no IPlayer is bound
        /// between scenes. A polling condition then stays false instead of failing the test.
        /// </summary>
        private static T Try<T>(Func<T> value)
        {
            try { return value(); } catch (Exception) { return default; }
        }

        /// <summary>
        /// True only when all three agree: the scene is MainMenu, the resolved player ID equals
        /// userId, and the menu's current section is the given one with its view active. A throw in
        /// any lookup counts as false.
        /// </summary>
        private static bool InMainMenu(GameSession game, int userId, MainMenuSections section) =>
            game.Scene == "MainMenu" && Try(() => game.Resolve<IPlayer>().ID) == userId
            && Try(() => game.Resolve<MainMenuElementManager>() is var menu && menu.CurrentSection == section && menu.GetElement(section).IsViewActive());

        /// <summary>
        /// Logs lea (ID 2) in, dismisses the news shown after login, and waits for the Home
        /// section; several tests start from here.
        /// </summary>
        private static void LogInToMainMenu(GameSession game)
        {
            game.LogIn("lea", "lea123");
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            game.Until(() => InMainMenu(game, 2, MainMenuSections.Home), "the main menu");
        }

        [Fact]
        public void LinkFileInTheTempFolderIsPickedUpByTheRunningGame()
        {
            // The trailing slash is needed because the link file's path below is built by string
            // concatenation.
            var temp = Directory.CreateTempSubdirectory("deeplink").FullName + "/";
            var previous = Environment.GetEnvironmentVariable("TMPDIR");
            // Set before the game starts and restored in finally, so later tests see the old
            // TMPDIR and the folder is removed even on failure.
            Environment.SetEnvironmentVariable("TMPDIR", temp);
            try
            {
                using var game = new GameSession();
                game.Until(() => game.Shows("usernameInput"), "the login screen");
                // Written only once the login screen shows, so the link has to be noticed by the
                // already running game, not read at start.
                File.WriteAllText(temp + "constellation_deeplink.txt", Link("{\"user_id\":2,\"scene\":\"MainMenu\"}"));
                game.Until(() => InMainMenu(game, 2, MainMenuSections.Home), "Léa in the main menu");
                // The file must be gone once its link was handled.
                Assert.False(File.Exists(temp + "constellation_deeplink.txt"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", previous);
                Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void LinkWithGameClosedLogsInWithTheAuthCodeAndOpensTheScreen()
        {
            // Passing the link to the constructor stands for launching a closed game. Its code
            // logs user 2 in, and screen Portfolio selects the Portfolio section.
            using var game = new GameSession(Link("{\"user_id\":2,\"scene\":\"MainMenu\",\"screen\":\"Portfolio\"}"));
            game.Until(() => InMainMenu(game, 2, MainMenuSections.Portfolio), "Léa's portfolio");
        }

        [Fact]
        public void LinkWithGameClosedOpensAScreenShownAtOnceInsteadOfHome()
        {
            using var game = new GameSession(Link("{\"user_id\":2,\"scene\":\"MainMenu\",\"screen\":\"MyClassroom\"}"));
            game.Until(() => InMainMenu(game, 2, MainMenuSections.MyClassroom), "Léa's classroom");
            // After MyClassroom is reached, 30 more frames check that the section is not replaced
            // by Home afterwards.
            game.Frames(30);
            Assert.True(InMainMenu(game, 2, MainMenuSections.MyClassroom));
        }

        [Fact]
        public void BadLinksShowTheBadDeeplinkMessage()
        {
            using var game = new GameSession();
            game.Until(() => game.Shows("usernameInput"), "the login screen");
            game.Frames(60);
            // Takes the escaped state of a valid link, so the first bad link below lacks only its
            // code.
            var state = Link("{\"user_id\":2,\"scene\":\"MainMenu\"}").Split("&state=")[1];
            // The three links lack a code, lack a state, and carry a state that is not valid
            // escaping or Base64. Each must show the message and be confirmed before the next one.
            foreach (var link in new[] { "constellation://login?state=" + state, "constellation://login?code=code-lea", "constellation://login?code=code-lea&state=%%%" })
            {
                DeepLinkManager.Instance.ManuallyTriggerDeepLink(link);
                game.Until(() => ShowsBadDeeplink(game), "the bad-deeplink message for " + link);
                game.Do("click ConfirmButton");
                game.Until(() => !ShowsBadDeeplink(game), "the message closed");
            }
            // None of the bad links may leave the login screen.
            Assert.Equal("LoginScreen", game.Scene);
        }

        [Fact]
        public void AFailedLinkIsDroppedSoTheNextUsersLoginStaysInHisMainMenu()
        {
            // With code-faux the link's login is expected to fail and show the bad-deeplink
            // message.
            using var game = new GameSession(Link("{\"user_id\":2,\"scene\":\"MainMenu\"}", "code-faux"));
            game.Until(() => ShowsBadDeeplink(game), "the bad-deeplink message");
            game.Do("click ConfirmButton");
            game.LogIn("tom", "tom123");
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            game.Until(() => game.Scene == "MainMenu" && Try(() => game.Resolve<IPlayer>().ID) == 3, "Tom's main menu");
            // After tom (ID 3) logs in by hand, 120 more frames check that the failed link is not
            // retried: no scene change, no other user, no message.
            game.Frames(120);
            Assert.Equal(("MainMenu", 3), (game.Scene, Try(() => game.Resolve<IPlayer>().ID)));
            Assert.False(ShowsBadDeeplink(game));
        }

        [Fact]
        public void ADifferentLoggedInUserIsLoggedOutBeforeTheLinkLogsInItsOwn()
        {
            using var game = new GameSession();
            LogInToMainMenu(game);
            // A link for user 1 with code-prof arrives while user 2 is logged in; screen
            // ManagerWorlds is expected to open the MyChallenges section.
            DeepLinkManager.Instance.ManuallyTriggerDeepLink(Link("{\"user_id\":1,\"scene\":\"MainMenu\",\"screen\":\"ManagerWorlds\"}", "code-prof"));
            // Passing through LoginScreen shows that user 2 was logged out first.
            game.Until(() => game.Scene == "LoginScreen", "Léa logged out");
            game.Until(() => InMainMenu(game, 1, MainMenuSections.MyChallenges), "the teacher's worlds");
        }

        [Fact]
        public void LinkForTheLoggedInUserOpensEachMainMenuScreen()
        {
            using var game = new GameSession();
            LogInToMainMenu(game);
            // Maps screen names to sections: ClassmateChallenges/3 carries an ID after a slash,
            // and MainMenu gives Home. Each link is triggered from the screen the previous one
            // opened.
            foreach (var (screen, section) in new[]
                     {
                         ("WorldsAndChallenges", MainMenuSections.MyChallenges), ("MyClassroom", MainMenuSections.MyClassroom),
                         ("ClassmateChallenges/3", MainMenuSections.ClassmateChallenge), ("Portfolio", MainMenuSections.Portfolio),
                         ("MainMenu", MainMenuSections.Home)
                     })
            {
                DeepLinkManager.Instance.ManuallyTriggerDeepLink(Link("{\"user_id\":2,\"scene\":\"MainMenu\",\"screen\":\"" + screen + "\"}"));
                game.Until(() => InMainMenu(game, 2, section), "the screen " + screen);
            }
        }

        [Fact]
        public void PlayModeAndWorldEditorLinksOpenTheUserChallenge()
        {
            using var game = new GameSession(Link("{\"user_id\":2,\"scene\":\"PlayMode\",\"userchallenge_id\":30}"));
            game.Until(() => game.Scene == "PlayMode" && Try(() => game.Resolve<ChallengeCombo>().UserChallenge.ID) == 30, "play mode on Léa's challenge");
            DeepLinkManager.Instance.ManuallyTriggerDeepLink(Link("{\"user_id\":2,\"scene\":\"WorldEditor\",\"userchallenge_id\":30}"));
            // The world editor is checked through the challenge behind user challenge 30, which is
            // expected to have ID 20.
            game.Until(() => game.Scene == "WorldEditor" && Try(() => game.Resolve<ChallengeCombo>().Challenge.ID) == 20, "the world editor on Léa's challenge");
        }

        [Fact]
        public void FactoryReadsTheStateOfALink()
        {
            // Calls the factory directly, without a running game.
            DeepLink Create(string uri) => new DeepLink.Factory().Create(new LinkActivation(uri));
            var link = Create(Link("{\"user_id\":2,\"scene\":\"PlayMode\",\"userchallenge_id\":30,\"screen\":\"Portfolio\"}").Replace("login?", "login/?"));
            Assert.Equal("code-lea", link.AuthCode);
            Assert.Equal("constellation://login", link.RedirectURI);
            Assert.Equal((2, GameScene.PlayMode, 30, "Portfolio"), (link.UserID.Value, link.Scene.Value, link.UserChallengeID.Value, link.MainMenuScreen));
            // A link with no query counts as consumed.
            Assert.True(Create("constellation://login").HasConsumedLink);
            // An unknown scene name gives a null Scene rather than an error.
            Assert.Null(Create(Link("{\"user_id\":2,\"scene\":\"Nowhere\"}")).Scene);
            // A state without user_id makes deserialization throw.
            Assert.Throws<JsonSerializationException>(() => Create(Link("{\"scene\":\"MainMenu\"}")));
        }
    }
}
