/*
 * Opens lea's avatar editor through MainMenuGame, then checks the CharacterCreationManager and the
 * fake server's Store. The manager comes from the scene's GameObjectContext subcontainer. The
 * tests equip, remove, save, discard, or leave changes unsaved, and follow the manager's Metadata
 * part ids and its SaveRequired flag. Character reads the character JSON stored for user id 2,
 * Léa, to check what saving sent.
 */
using System.Linq;
using Database.Metadata;
using Newtonsoft.Json.Linq;
using PlayerCreation;
using Xunit;
using Zenject;

namespace Constellation.Tests.MainMenu
{
    public class AvatarTests
    {
        /// <summary>
        /// Part ids that the tests expect: the hat Léa starts with, the cap in the hat tab, and the
        /// body used when none is set.
        /// </summary>
        private const int StrawHat = 2116796212, Cap = 321, DefaultBody = 1485599592;

        private static GameSession MyAvatar(out CharacterCreationManager avatar)
        {
            var game = MainMenuGame.Open("lea", "lea123");
            game.Open("myAvatarBtn", "characterPanel");
            game.Frames(5);
            // Five frames after the character panel shows, the manager is resolved from a scene
            // GameObjectContext's container.
            avatar = UnityEngine.Object.FindObjectOfType<GameObjectContext>().Container.Resolve<CharacterCreationManager>();
            return game;
        }

        /// <summary>
        /// The cast throws if user 2 has no character object in the Store.
        /// </summary>
        private static JObject Character(GameSession game) => (JObject)game.Store.Users.First(x => (int)x["id"] == 2)["character"];

        [Fact]
        public void EquippingAHatFromItsTabOpenedAgainShowsItsIconsAndWearsIt()
        {
            using var game = MyAvatar(out var avatar);
            Assert.Equal(StrawHat, avatar.Metadata.HatId);
            // The hat tab is opened, left for the hair tab and opened again before its icons are
            // checked, so a reopened tab must still show every hat icon.
            game.Open("hatTab", "Casquette_AddObjectButton");
            game.Open("hairTab", "Tresses_AddObjectButton");
            game.Open("hatTab", "Casquette_AddObjectButton");
            game.Until(() => UnityEngine.Object.FindObjectsOfType<PlayerCreation.UI.ChangePartButtons.ChangeHatButton>().All(b => b.IconImage.gameObject.activeSelf), "the hat icons");
            game.Do("click Casquette_AddObjectButton");
            game.Until(() => avatar.Metadata.HatId == Cap, "the cap worn");
            // Equipping the cap marks the avatar as needing a save.
            Assert.True(avatar.SaveRequired);
        }

        [Fact]
        public void RemovingAPartLeavesItEmptyButTheBodyFallsBackToTheDefaultOne()
        {
            using var game = MyAvatar(out var avatar);
            game.Open("hatTab", "NoPartButtonPrefab(Clone)");
            // The no-part button leaves the slot at id 0 and does not fall back to another hat.
            game.Do("click NoPartButtonPrefab(Clone)");
            Assert.Equal(0, avatar.Metadata.HatId);

            avatar.ClearComponent(typeof(BodyMetadata));
            // Clearing the body instead settles on DefaultBody, not 0.
            game.Until(() => avatar.Metadata.BodyId == DefaultBody, "the default body");
        }

        [Fact]
        public void SavingSendsTheNewLookWithItsColoursToTheServer()
        {
            using var game = MyAvatar(out var avatar);
            game.Do("click hairColorYellow");
            game.Do("click skinColorOrange");
            // This no-part click removes the hair, the slot that the save below is checked for.
            game.Do("click NoPartButtonPrefab(Clone)");
            game.Do("click saveButton");
            game.Until(() => (int)Character(game)["HairId"] == 0, "the saved avatar");
            // Colours are stored as RGBA hex strings; the skin colour is saved under HeadColor.
            Assert.Equal("#FEE950FF", (string)Character(game)["HairColor"]);
            Assert.Equal("#FFE9C3FF", (string)Character(game)["HeadColor"]);
            Assert.False(avatar.SaveRequired);
        }

        [Fact]
        public void LeavingTheAvatarWithChangesSavesThem()
        {
            using var game = MyAvatar(out _);
            game.Do("click NoPartButtonPrefab(Clone)");
            // Moving to another section with unsaved changes saves them, so the Store's HairId
            // becomes 0 without a click on save.
            game.Open("navMyClassroom", "MyClassroomPrefab(Clone)");
            game.Until(() => (int)Character(game)["HairId"] == 0, "the saved avatar");
        }

        [Fact]
        public void DiscardingGoesBackToTheSavedLook()
        {
            using var game = MyAvatar(out var avatar);
            game.Do("click NoPartButtonPrefab(Clone)");
            Assert.Equal(0, avatar.Metadata.HairId);
            game.Do("click discardButton");
            game.Until(() => !avatar.SaveRequired, "the discarded changes");
            // Discarding restores the hair id saved before, and the Store still holds that same
            // value.
            Assert.Equal(-1430476509, avatar.Metadata.HairId);
            Assert.Equal(-1430476509, (int)Character(game)["HairId"]);
        }
    }
}
