using System;
using System.Linq;
using MainMenu;
using TMPro;
using UnityEngine;

namespace Constellation.Tests.MainMenu
{
    /// <summary>The game run from the start up to the main menu's home, logged in as the given seeded user.</summary>
    internal static class MainMenuGame
    {
        /// <summary>
        /// The seed runs before login, so the menu loads from the changed store.
        /// </summary>
        public static GameSession Open(string user, string password, Action<Server.Store> seed = null)
        {
            var game = new GameSession();
            seed?.Invoke(game.Store);
            game.LogIn(user, password);
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            // Also waits for the home's button, since the scene name alone comes before the home
            // shows.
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

        /// <summary>The texts shown under the first active object of that name, by the name of their holder.</summary>
        public static string[] Texts(this GameSession game, string under, string holder) =>
            UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == under).GetComponentsInChildren<TMP_Text>()
                .Where(t => t.name == holder).Select(t => t.text).ToArray();

        /// <summary>Clicks each named object in turn, after the frames that the block opened before takes to unfold.</summary>
        public static void ClickEach(this GameSession game, params string[] clicks)
        {
            foreach (var click in clicks)
            {
                // The 30 frames let the block opened by the previous click unfold.
                game.Frames(30);
                game.Do("click " + click);
            }
        }

        /// <summary>Clicks the named button of the block that shows the given text.</summary>
        public static void ClickIn(this GameSession game, string text, string button)
        {
            // The block is the parent of the first text equal to the given one. Throws when the
            // text or the button is not found.
            var block = UnityEngine.Object.FindObjectsOfType<TMP_Text>().First(t => t.text == text).transform.parent;
            game.Do("click " + GameSession.Named(block.GetComponentsInChildren<Transform>().First(t => t.name == button).gameObject));
        }
    }
}
