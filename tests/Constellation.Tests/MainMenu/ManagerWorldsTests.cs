/*
 * Exercises the teacher account's own worlds in the main menu, where ids 45 and 46 are the two
 * seeded worlds in the store. TeacherWorlds logs in, opens the worlds section and waits for the
 * world blocks. OpenBlock finds a block by the world name it shows, expands it with its header
 * button and then clicks the given inner buttons. Tests assert on the texts listed under the block
 * group and on the store rows.
 */
using System.Linq;
using Xunit;

namespace Constellation.Tests.MainMenu
{
    public class ManagerWorldsTests
    {
        private static GameSession TeacherWorlds()
        {
            var game = MainMenuGame.Open("prof", "prof123");
            game.Open("myChallengesBtn", "ManagerWorldBlockPrefab(Clone)");
            // The blocks get five more frames after their prefab appears before ClickIn looks them
            // up by their text.
            game.Frames(5);
            return game;
        }

        private static void OpenBlock(GameSession game, string world, params string[] clicks)
        {
            game.ClickIn(world, "headerButton");
            // ClickEach waits 30 frames before each click so the expanded block has unfolded.
            game.ClickEach(clicks);
        }

        [Fact]
        public void TeacherSeesHerWorldsAndAddingOneNeedsALicence()
        {
            using var game = TeacherWorlds();
            Assert.Equal(new[] { "Brouillon de la prof", "Le monde modèle" }, game.Texts("worldGroup", "worldNameField"));
            Assert.Equal(new[] { "2 mondes créés" }, game.Texts("ManagerWorldsPrefab(Clone)", "nbWorldField"));

            game.Open("addWorldButton", "OkPopup(Clone)");
            Assert.Contains("Il vous faut une licence valide pour utiliser le mode enseignant.", game.Show());
            // Without a licence the popup is the only effect, and the list still holds two worlds.
            Assert.Equal(2, game.Texts("worldGroup", "worldNameField").Length);
        }

        [Fact]
        public void EditingTheSecondWorldSavesItsNameAndDescription()
        {
            using var game = TeacherWorlds();
            OpenBlock(game, "Le monde modèle", "editButton");
            game.Do("type worldNameInput Le monde caché");
            game.Do("type worldDescriptionInput Pour la classe");
            game.Do("click okButton");
            var world = game.Store.Worlds.First(x => (int)x["id"] == 45);
            game.Until(() => (string)world["name"] == "Le monde caché", "the saved world");
            Assert.Equal("Pour la classe", (string)world["description"]);
            // The other world keeps its name, so the save changed only the edited world.
            Assert.Equal("Brouillon de la prof", (string)game.Store.Worlds.First(x => (int)x["id"] == 46)["name"]);
        }

        [Fact]
        public void DeletingAWorldAsksFirstThenRemovesIt()
        {
            using var game = TeacherWorlds();
            OpenBlock(game, "Brouillon de la prof", "trashButton");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the warning");
            // The world stays in the store until the warning is confirmed.
            Assert.Contains(game.Store.Worlds, x => (int)x["id"] == 46);
            game.Do("click ConfirmButton");
            game.Until(() => game.Texts("worldGroup", "worldNameField").SequenceEqual(new[] { "Le monde modèle" }), "the block removed");
            Assert.DoesNotContain(game.Store.Worlds, x => (int)x["id"] == 46);
        }

        [Fact]
        public void PlayingHerOwnWorldOpensItInTheWorldEditor()
        {
            using var game = TeacherWorlds();
            OpenBlock(game, "Le monde modèle", "editButton", "playButton");
            game.Until(() => game.Scene == "WorldEditor", "the world editor");
        }

        [Fact]
        public void HelpExplainsTheSectionShown()
        {
            using var game = TeacherWorlds();
            game.Open("MainMenuTutorialButton", "SimpleTutorialPrefab(Clone)");
            Assert.Contains("MainTextField: Lisez et corrigez ici les textes de vos élèves.", game.Show());
        }
    }
}
