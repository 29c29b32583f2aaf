/*
 * Places a street lamp from the object panel and checks how its light follows the island's light
 * style, whether the style is set in the store before opening or chosen in the subworld panel and
 * saved.
 */
using System.Linq;
using Lights;
using WorldObject.DecorationObject;
using Worlds.Data;
using Xunit;

namespace Constellation.Tests.WorldEditor
{
    /// <summary>Léa lights her island (L'île mystérieuse, world 42, island "Arrivée" 53): the night, and the street lamps.</summary>
    public class LightTests
    {
        private static IDecorationObject PlaceLamp(GameSession game) => (IDecorationObject)WorldEditorTests.Place(game, "openWorldObjectPanelButton", "Lampadaire");

        [Fact]
        public void ALampsLightIsToggledFromTheRadialMenuAtNight()
        {
            var session = new GameSession();
            // Island 53's stored lightStyle is set before the challenge opens, so the editor loads
            // the island already at night.
            session.Store.SubWorlds.First(x => (int)x["id"] == 53)["lightStyle"] = "Night";
            using var game = WorldEditorTests.OpenChallenge(session);
            var lamp = PlaceLamp(game);
            Assert.True(game.Shows("lightButton"));
            Assert.True(lamp.GetLightState());
            Assert.True(game.Shows("light"));
            game.Do("click lightButton");
            Assert.False(lamp.GetLightState());
            Assert.False(game.Shows("light"));
        }

        [Fact]
        public void TheLightStyleChosenInTheSubworldPanelIsSavedAndTheIslandsLampsLightUp()
        {
            using var game = WorldEditorTests.OpenChallenge();
            var lamp = PlaceLamp(game);
            // Under the seeded style the lamp shows neither a light button nor a light.
            Assert.False(game.Shows("lightButton") || game.Shows("light"));
            // Moving the lamp to tile (5, 5) and confirming it ends the placement before the
            // subworld panel is opened.
            WorldEditorTests.Drag(game, lamp, 5, 5);
            game.Do("click confirmBtn");
            game.Do("click openSubworldPanelBtn");
            game.Until(() => game.Shows("nightBtn"), "the islands");
            game.Do("click nightBtn");
            game.Do("click openWorldObjectPanelButton");
            // The choice counts as saved once island 53's stored lightStyle parses as Night; the
            // sky, renderer and lamp are checked only after that.
            game.Until(() => game.Store.SubWorlds.First(x => (int)x["id"] == 53)["lightStyle"].ToObject<LightStyle>() == LightStyle.Night, "the night saved");
            game.Until(() => game.Shows("SkyParallaxNight(Clone)"), "the night sky");
            Assert.True(UnityEngine.Camera.main.GetComponent<SFRenderer>().enabled);
            game.Until(() => UnityEngine.Object.FindObjectOfType<LightableView>()?.AreLightsOn == true, "the lamp lit");
        }
    }
}
