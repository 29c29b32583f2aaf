using System.Linq;
using TextManagement;
using Worlds.Interfaces;
using Xunit;

namespace Constellation.Tests.WorldEditor
{
    public class WorldEditorTests
    {
        /// <summary>Léa logs in, opens her challenges and plays the first one (L'île mystérieuse, to revise, world 42).</summary>
        internal static GameSession OpenChallenge()
        {
            var game = new GameSession();
            game.LogIn("lea", "lea123");
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            game.Until(() => game.Shows("myChallengesBtn"), "the main menu");
            game.Do("click myChallengesBtn");
            game.Until(() => game.Shows("playButton"), "the challenges");
            game.Frames(30);
            game.Do("click playButton");
            game.Until(() => game.Scene == "WorldEditor" && game.Shows("TitleMultipleTextsPopup"), "the editor and the teacher's comment");
            return game;
        }

        [Fact]
        public void OpeningAChallengeLoadsTheWorldItsTextsAndCreatesTheChapterSubworlds()
        {
            using var game = OpenChallenge();
            var world = game.Resolve<IWorld>();
            Assert.Equal(42, world.ID);
            Assert.Equal(53, world.ActiveSubWorld.ID);
            Assert.Equal(new[] { "Arrivée", "Le secret" }, world.SubWorlds.Select(x => x.Name));
            Assert.Equal(2, game.Store.SubWorlds.Count(x => (int)x["world"] == 42));
            Assert.Equal(7, game.Resolve<ITextEntryManager>().WordCount);
            Assert.Contains("Ajoute une conclusion", game.Show());
        }
    }
}
