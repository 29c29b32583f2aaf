/*
 * Walks the login flow as a user would: the student logs in, dismisses the news shown after login
 * and must reach the main menu home.
 */
using Xunit;

namespace Constellation.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void StudentLogsInFromTheLoginScreenAndReachesTheMainMenu()
        {
            using var game = new GameSession();
            game.LogIn("lea", "lea123");
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            game.Until(() => game.Scene == "MainMenu" && game.Shows("myChallengesBtn"), "the main menu");
        }
    }
}
