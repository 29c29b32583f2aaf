/*
 * Drives the editor's subworld panel through the shared session helpers, reordering or deleting an
 * island there, and checks the result both in the store's world and subworld records and in the
 * order of the panel's buttons.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using WorldEditing.UIElements.Subworld;
using Worlds.Interfaces;
using Xunit;

namespace Constellation.Tests.WorldEditor
{
    /// <summary>Léa's islands (world 42: "Arrivée", then "Le secret") in the subworld panel of her challenge.</summary>
    public class IslandTests
    {
        /// <summary>
        /// Opens the challenge with WorldEditorTests.OpenChallenge and then the subworld panel;
        /// waiting for the add-island button means the panel is built before any test clicks an
        /// island.
        /// </summary>
        private static GameSession OpenIslands()
        {
            var game = WorldEditorTests.OpenChallenge();
            game.Do("click openSubworldPanelBtn");
            game.Until(() => game.Shows("AddSubworldBtnPrefab(Clone)"), "the islands");
            return game;
        }

        /// <summary>
        /// Sorts the island buttons by sibling index, so the names come back in on-screen order
        /// rather than in the order FindObjectsOfType returns them.
        /// </summary>
        private static string[] Listed() =>
            UnityEngine.Object.FindObjectsOfType<SelectSubWorldBtn>().OrderBy(x => x.transform.GetSiblingIndex()).Select(x => x.Subworld.Name).ToArray();

        private static JObject Island(GameSession game, string name) => game.Store.SubWorlds.First(x => (int)x["world"] == 42 && (string)x["name"] == name);

        [Fact]
        public void AnIslandDraggedToTheFrontAfterReorderIsSavedFirst()
        {
            using var game = OpenIslands();
            WorldEditorTests.ClickIsland(game, "Le secret", "reorderBtn");
            SelectSubWorldBtn Button(string name) => UnityEngine.Object.FindObjectsOfType<SelectSubWorldBtn>().First(x => x.Subworld.Name == name);
            game.Do("press " + GameSession.Named(Button("Le secret").gameObject));
            game.Do("mouse 960 300");
            game.Do("release " + GameSession.Named(Button("Arrivée").gameObject));
            int secret = (int)Island(game, "Le secret")["id"], arrival = (int)Island(game, "Arrivée")["id"];
            // The store keeps island order in the world's subworld_ids, so the reorder counts as
            // saved once that array reads secret, then arrival.
            game.Until(() => game.Store.Worlds.First(x => (int)x["id"] == 42)["subworld_ids"].Values<int>().SequenceEqual(new[] { secret, arrival }), "the order saved");
            Assert.True((bool)Island(game, "Le secret")["isInitial"]);
            Assert.False((bool)Island(game, "Arrivée")["isInitial"]);
            Assert.Equal(new[] { secret }, Island(game, "Arrivée")["connectedSubWorlds"].Values<int>());
            // Two frames let the panel rebuild its buttons before their order is read.
            game.Frames(2);
            Assert.Equal(new[] { "Le secret", "Arrivée" }, Listed());
        }

        [Fact]
        public void ADeletedIslandLeavesTheListAndTheStore()
        {
            using var game = OpenIslands();
            WorldEditorTests.ClickIsland(game, "Le secret", null);
            WorldEditorTests.ClickIsland(game, "Le secret", "deleteBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the deletion question");
            game.Do("click ConfirmButton");
            game.Until(() => game.Store.SubWorlds.Count(x => (int)x["world"] == 42) == 1, "the island deleted");
            game.Frames(2);
            Assert.Equal(new[] { "Arrivée" }, Listed());
            Assert.Equal(new[] { "Arrivée" }, game.Resolve<IWorld>().SubWorlds.Select(x => x.Name));
        }
    }
}
