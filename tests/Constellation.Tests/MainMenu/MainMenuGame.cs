using MainMenu;

namespace Constellation.Tests.MainMenu
{
    /// <summary>The game run from the start up to the main menu's home, logged in as the given seeded user.</summary>
    internal static class MainMenuGame
    {
        public static GameSession Open(string user, string password)
        {
            var game = new GameSession();
            game.LogIn(user, password);
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            game.Until(() => game.Scene == "MainMenu" && game.Shows("myChallengesBtn"), "the main menu");
            return game;
        }

        public static MainMenuSections Section(this GameSession game) => game.Resolve<MainMenuManager>().CurrentSection;

        /// <summary>Clicks and waits until the named object shows.</summary>
        public static void Open(this GameSession game, string click, string shows)
        {
            game.Do("click " + click);
            game.Until(() => game.Shows(shows), shows);
        }
    }
}
