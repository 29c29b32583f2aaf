/*
 * Drives the running game through play mode as xUnit facts. Each test builds a GameSession and
 * reaches play mode in one of two ways: handing the login screen a deep link through Linked, or
 * clicking through the main menu. It then acts with Do, Mouse and key commands and waits with
 * Until for the scene, popups or world state to change. Shared helpers read the live scene: the
 * active island from the resolved IWorld, the player's position, TMP texts by object name, and
 * screen points for iso tiles. Assertions check both what is shown and the records in game.Store,
 * which the game's requests read and change.
 */
using System;
using System.Linq;
using System.Text;
using FenriRio.UniversalDeepLinking;
using Newtonsoft.Json;
using TriggerSystem.BarkBubbles.IntroductionBubble;
using UnityEngine;
using Constellation.Tests.MainMenu;
using Worlds.Interfaces;
using Xunit;

namespace Constellation.Tests.PlayMode
{
    // Play mode's jobs as a user runs them: the game on its login screen is handed the PlayMode deep link of a user
    // challenge (as the launcher hands it to the running game), or the player goes there from the main menu.
    public class PlayModeTests
    {
        /// <summary>The game on its login screen, handed the deep link of the user's challenge (or main menu screen).</summary>
        internal static GameSession Linked(int user, string code, int userChallenge, string scene = "PlayMode", string screen = null)
        {
            // Until blocks on its predicate, with the label naming what was awaited, so the deep
            // link is fired only once usernameInput is up.
            var game = new GameSession();
            game.Until(() => game.Shows("usernameInput"), "the login screen");
            // The state is a JSON object holding user_id and scene, then either userchallenge_id
            // or, when a screen is given, screen in its place, so userChallenge is dropped for
            // screen links. For example, Linked(2, c, 31) builds
            // {"user_id":2,"scene":"PlayMode","userchallenge_id":31}.
            var state = "{\"user_id\":" + user + ",\"scene\":\"" + scene + "\"" +
                (screen == null ? ",\"userchallenge_id\":" + userChallenge : ",\"screen\":\"" + screen + "\"") + "}";
            // The JSON is UTF-8 encoded, then Base64, and sent as the state query parameter next
            // to code, fired through DeepLinkManager's ManuallyTriggerDeepLink.
            DeepLinkManager.Instance.ManuallyTriggerDeepLink("constellation://open?code=" + code + "&state=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(state)));
            // Returns only once the requested scene is loaded; each caller then waits further for
            // what that scene shows.
            game.Until(() => game.Scene == scene, scene);
            return game;
        }

        /// <summary>Léa in her world Nordhavn (two islands, COMPLETED), its introduction closed.</summary>
        private static GameSession InNordhavn()
        {
            // User 2 with user challenge 31; the title with nameField appears only after the
            // introduction bubble is closed, so callers start with both done.
            var game = Linked(2, "code-lea", 31);
            game.Until(() => Bubble<IntroductionBubbleView>()?.IsOpen == true, "the introduction");
            game.Do("click closeButton");
            game.Until(() => game.Shows("nameField"), "the title");
            return game;
        }

        /// <summary>
        /// FindObjectOfType gives the first loaded object of type T or null, which is why callers
        /// write ?.IsOpen and compare with true.
        /// </summary>
        private static T Bubble<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        /// <summary>
        /// Read anew on each call, because a passage or an island jump replaces the active subworld
        /// and with it the player character.
        /// </summary>
        private static ISubWorld Island(GameSession game) => game.Resolve<IWorld>().ActiveSubWorld;

        /// <summary>
        /// The player's position in iso coordinates, compared as a Vector2 against tiles such as
        /// (0, 15).
        /// </summary>
        private static Vector3 At(GameSession game) => Island(game).PlayerCharacter.Position;

        /// <summary>
        /// Throws if no object of that name is loaded or it has no TMP_Text.
        /// </summary>
        private static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;

        /// <summary>
        /// Info fields keep their text on a child named textField, not on the named object itself.
        /// </summary>
        private static string Field(string name) => GameObject.Find(name).transform.Find("textField").GetComponent<TMPro.TMP_Text>().text;

        private static void ClickTile(GameSession game, float x, float y)
        {
            // Adding 0.5 to each coordinate aims at the centre of tile (x, y) rather than its
            // corner; the iso point is turned into a screen point, and the click then goes to the
            // Ground object under the mouse.
            game.Mouse(UnityEngine.Object.FindObjectOfType<IsoTools.IsoWorld>().IsoToScreen(new Vector3(x + 0.5f, y + 0.5f, 0)));
            game.Do("click Ground");
        }

        [Fact]
        public void ExploringShowsTheIntroductionThenTheTitleWithThePlayerAtTheStartPassageWritingNothing()
        {
            // Snapshots the world, subworld, text entry and user challenge records as one JSON
            // string, so equal strings before and after mean exploring wrote nothing.
            string Saved(GameSession g) => JsonConvert.SerializeObject(new object[] { g.Store.Worlds, g.Store.SubWorlds, g.Store.TextEntries, g.Store.UserChallenges });
            using var game = Linked(2, "code-lea", 31);
            var before = Saved(game);
            game.Until(() => Bubble<IntroductionBubbleView>()?.IsOpen == true, "the introduction");
            Assert.Equal("Le port", Text("chapterText"));
            Assert.StartsWith("Nordhavn est un petit port", Bubble<IntroductionBubbleView>().Text);
            // The player starts on the intro passage's spawn point, here tile (0, 15).
            Assert.Equal(new Vector2(0, 15), (Vector2)At(game));
            Assert.Equal(Island(game).IntroPassage.SpawnPoint, (Vector2)At(game));
            game.Do("click closeButton");
            game.Until(() => game.Shows("nameField"), "the title");
            Assert.Equal(("Léa", "Nordhavn"), (Text("nameField"), Text("worldNameField")));
            // Compared after the title shows, so opening, the introduction and closing it all left
            // the four collections unchanged.
            Assert.Equal(before, Saved(game));
        }

        [Fact]
        public void AClickedTileIsReachedByAPathAndArrowKeysWalkTurningTheBody()
        {
            using var game = InNordhavn();
            ClickTile(game, 4, 15);
            // Waits until the path walk ends exactly on the clicked tile before any key is
            // pressed, so the key moves start from (4, 15).
            game.Until(() => (Vector2)At(game) == new Vector2(4, 15), "the player on the clicked tile");
            // Child 0 is the body whose x scale and x offset tell which way the character faces.
            var body = Island(game).PlayerCharacter.Transform.GetChild(0);
            game.Do("key UpArrow down");
            game.Frames(5);
            game.Do("key UpArrow up");
            // Up moves along y only: after five frames y has grown past 15 while x is still 4.
            Assert.True(At(game).y > 15 && Mathf.Approximately(At(game).x, 4));
            // Facing up gives scale 1 with offset -0.2; facing right below mirrors both, to -1 and
            // 0.2.
            Assert.Equal((1f, -0.2f), (body.localScale.x, body.localPosition.x));
            game.Do("key RightArrow down");
            game.Frames(5);
            game.Do("key RightArrow up");
            Assert.True(At(game).x > 4);
            Assert.Equal((-1f, 0.2f), (body.localScale.x, body.localPosition.x));
        }

        [Fact]
        public void ThePassageLoadsTheNextIslandWhoseEndTellsTheConclusionThenAsksToLeaveToTheMainMenu()
        {
            using var game = InNordhavn();
            // Holding right from the start passage walks into the passage that loads island 52;
            // the key stays down until the conclusion bubble is open.
            game.Do("key RightArrow down");
            game.Until(() => Island(game).ID == 52, "the next island");
            game.Until(() => Bubble<TriggerSystem.BarkBubbles.ConclusionBubble.ConclusionBubbleView>()?.IsOpen == true, "the conclusion");
            game.Do("key RightArrow up");
            Assert.StartsWith("Le soir, tout le village", Bubble<TriggerSystem.BarkBubbles.ConclusionBubble.ConclusionBubbleView>().Text);
            game.Do("click closeButton");
            // Closing the conclusion brings the question to leave; confirming it loads MainMenu on
            // the worlds and challenges screen.
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the question to leave");
            game.Do("click ConfirmButton");
            game.Until(() => game.Scene == "MainMenu" && game.Shows("WorldsAndChallenges(Clone)"), "the main menu's worlds and challenges");
        }

        [Fact]
        public void TheMainMenuButtonAsksThenLeavesToTheWorldsAndChallenges()
        {
            using var game = InNordhavn();
            // Passes when the edit button is either not shown or not found in the scene.
            Assert.False(game.Shows("goToWorldEditBtn") && GameObject.Find("goToWorldEditBtn") != null, "a completed world is not editable");
            game.Do("click goToMainMenuBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the question to leave");
            game.Do("click DenyButton");
            // Denying closes the question and leaves play mode unpaused; the second try confirms
            // instead.
            Assert.False(game.Resolve<global::PlayMode.PlayModeStateModel>().Paused);
            game.Do("click goToMainMenuBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the question to leave");
            game.Do("click ConfirmButton");
            game.Until(() => game.Scene == "MainMenu" && game.Shows("WorldsAndChallenges(Clone)"), "the main menu's worlds and challenges");
        }

        [Fact]
        public void ExploringOnesCorrectedWorldShowsTheTeachersCommentAndLeavingTakesItOutOfTheNewlyCorrected()
        {
            // A screen link sends screen in place of a user challenge, so the 0 is never part of
            // the state.
            using var game = Linked(2, "code-lea", 0, "MainMenu", "WorldsAndChallenges");
            game.Until(() => game.Shows("exploreButton"), "the corrected world's explore button");
            // Lets 30 frames pass between the button first showing and the click on it.
            game.Frames(30);
            game.Do("click exploreButton");
            // For a corrected world the teacher's comment popup comes first, and the introduction
            // opens only after it is closed.
            game.Until(() => game.Scene == "PlayMode" && game.Shows("TeacherCommentPopup(Clone)"), "the teacher's comment");
            Assert.Equal("Très beau village, bravo !", Text("commentText"));
            Assert.Contains("Mme Tremblay", Text("teacherLabel"));
            game.Do("click closeCommentBtn");
            game.Until(() => Bubble<IntroductionBubbleView>()?.IsOpen == true, "the introduction");
            game.Do("click closeButton");
            game.Do("click goToMainMenuBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the question to leave");
            game.Do("click ConfirmButton");
            game.Until(() => game.Scene == "MainMenu" && game.Shows("publicGroup"), "the worlds and challenges");
            // After leaving, the world is listed only in the public group and no longer among the
            // newly corrected ones.
            Assert.Equal(new[] { "Le village du nord" }, game.Texts("publicGroup", "titleField"));
            Assert.DoesNotContain("Le village du nord", game.Texts("newlyCorrectedGroup", "titleField"));
        }

        [Fact]
        public void TheTeacherCorrectingAClassmatesWorldSendsStateAndCommentAndOpensThePlatformOnTheReview()
        {
            // The test reads the opened URL from an "OpenURL: " line printed to the console; the
            // previous writer is put back in finally even when an assertion fails.
            var console = Console.Out;
            var printed = new System.IO.StringWriter();
            Console.SetOut(printed);
            try
            {
                // User 1 opens user challenge 33, a world owned by another user, which shows the
                // owner's title and the finish panel.
                using var game = Linked(1, "code-prof", 33);
                game.Until(() => game.Shows("WorldTitleStart(Clone)") && game.Shows("finishWorkBtn"), "the owner's title and the finish panel");
                Assert.Equal(("Tom", "Le village de Tom"), (Text("nameField"), Text("worldNameField")));
                game.Until(() => Bubble<IntroductionBubbleView>()?.IsOpen == true, "the introduction");
                game.Do("click closeButton");
                // the server refusing the state: its error shows, and no completion window
                var userChallenge = game.Store.UserChallenges.First(x => (int)x["id"] == 33);
                // The removed JObject is kept in a variable so the same record can be put back
                // after the error, and its later changes can be watched.
                game.Store.UserChallenges.Remove(userChallenge);
                game.Do("click finishWorkBtn");
                game.Until(() => game.Shows("FinishWorkPopup(Clone)"), "the finish popup");
                game.ClickEach("completedStateBtn", "ConfirmButton");
                // Waits for either popup, so a wrongly shown completion window ends the wait and
                // fails the assertion below instead of timing out.
                game.Until(() => game.Shows("TextButtonPopup(Clone)") || game.Shows("FinishWorkCompletePopup(Clone)"), "the error");
                // 30 more frames give a late completion window time to appear before its absence
                // is asserted.
                game.Frames(30);
                Assert.False(game.Shows("FinishWorkCompletePopup(Clone)"));
                Assert.Contains("Impossible de terminer le défi.", game.Show());
                game.Do("click ConfirmButton");
                game.Until(() => !game.Shows("TextButtonPopup(Clone)"), "the error closed");
                // Restoring the record lets the next request find user challenge 33 again.
                game.Store.UserChallenges.Add(userChallenge);
                game.Do("click finishWorkBtn");
                game.Until(() => game.Shows("FinishWorkPopup(Clone)"), "the finish popup");
                game.Do("click needRevisionStateBtn");
                game.Do("type commentTextArea Ajoute des personnages.");
                game.Do("click ConfirmButton");
                // The revision state and typed comment land on the restored record: status
                // NEED_REVISION, and the text as its last comment.
                game.Until(() => (string)userChallenge["status"] == "NEED_REVISION", "the sent state");
                Assert.Equal("Ajoute des personnages.", (string)userChallenge["comments"].Last["comment"]);
                game.Do("click goTeacherPlatformBtn");
                game.Until(() => game.Shows("ConfirmButton"), "the platform question");
                game.Do("click ConfirmButton");
                game.Until(() => printed.ToString().Contains("OpenURL: "), "the browser");
                // The URL must lead to the user challenges list with review=33, the user challenge
                // just corrected.
                Assert.Matches("OpenURL: .*user-challenges/list\\?.*review=33", printed.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void TheIslandJumperSwitchesIslandAndTheInfoPanelsNameChallengePlayerIslandAndUserChallenge()
        {
            using var game = InNordhavn();
            // The info panel shows the challenge, the player, the island and the user challenge id
            // with a leading #.
            Assert.Equal(("Le village du nord", "Léa", "Le port", "#31"), (Field("challengeInfo"), Field("playerInfo"), Field("subWorldInfo"), Field("userChallengeIdPanel")));
            game.Do("click openBtn");
            game.Frames(20);
            // The assertion expects the buttons in island order, so index 1 below is the second
            // island, ID 52.
            var islands = UnityEngine.Object.FindObjectsOfType<global::PlayMode.IslandJumper.IslandJumperBtn>();
            Assert.Equal(new[] { "Le port", "La colline" }, islands.Select(x => x.Subworld.Name));
            game.Do("click " + GameSession.Named(islands[1].gameObject));
            // The ID alone is not enough: the new island's passage and player may still be
            // missing, so both are checked before the spawn point is compared.
            game.Until(() => Island(game).ID == 52 && Island(game).IntroPassage != null && Island(game).PlayerCharacter != null
                && (Vector2)At(game) == Island(game).IntroPassage.SpawnPoint, "the player at the jumped-to island's start passage");
            Assert.Equal("La colline", Field("subWorldInfo"));
        }

        [Fact]
        public void ClickingTheInfoBoxExpandsItsFieldsAndClickingAgainFoldsThem()
        {
            using var game = InNordhavn();
            var box = Bubble<global::PlayMode.UI.ExpandableInfo.ExpandableInfoBox>();
            // Lists the fields among the three whose textField child is active, that is, unfolded.
            string[] Open() => new[] { "challengeInfo", "playerInfo", "subWorldInfo" }.Where(x => GameObject.Find(x).transform.Find("textField").gameObject.activeSelf).ToArray();
            Assert.Empty(Open());
            game.Do("click infoBox");
            // Opening sets IsOpened, unfolds all three fields and gives the box's rectTransform a
            // width of 180.
            Assert.Equal((true, 3, 180f), (box.IsOpened, Open().Length, box.transform.Find("rectTransform").GetComponent<RectTransform>().sizeDelta.x));
            game.Do("click infoBox");
            Assert.Empty(Open());
        }

        [Fact]
        public void PathfindingGoesAroundBlockedTilesAndRefusesAnUnreachableTile()
        {
            using var game = InNordhavn();
            var grid = UnityEngine.Object.FindObjectOfType<AStar_2D.AStarGrid>();
            // Column 3 becomes unwalkable from y 10 to 20, a wall between the start (0, 15) and
            // the target (6, 15).
            for (var y = 10; y <= 20; y++) ((Isometric.Pathfinding.IsoPathNode)grid[3, y]).IsWalkable = false;
            ClickTile(game, 6, 15);
            var detour = 0f;
            game.Until(() =>
            {
                // Tracks the greatest distance from row 15 while walking; going round the wall
                // means reaching y 9 or y 21, at least 6 rows away.
                detour = Math.Max(detour, Math.Abs(At(game).y - 15));
                return (Vector2)At(game) == new Vector2(6, 15);
            }, "the player behind the wall");
            Assert.True(detour >= 6, "the path goes round the wall's end");
            ((Isometric.Pathfinding.IsoPathNode)grid[8, 15]).IsWalkable = false;
            // Tile (8, 15) was made unwalkable before this click, so after 30 frames the player
            // must still stand on (6, 15).
            ClickTile(game, 8, 15);
            game.Frames(30);
            Assert.Equal(new Vector2(6, 15), (Vector2)At(game));
        }

        [Fact]
        public void TriggerResultsLinedUpTogetherRunInTheirExecutionOrder()
        {
            using var game = InNordhavn();
            // Collects the result of each proximity trigger on the island; Single below throws
            // unless exactly one loads a subworld and exactly one shows a bark.
            var passages = UnityEngine.Object.FindObjectsOfType<TriggerSystem.Triggers.ProximityTrigger>().Select(t => t.Result).ToList();
            var load = passages.OfType<TriggerSystem.Results.LoadSubWorldResult>().Single();
            var intro = passages.OfType<TriggerSystem.Results.BarkResult>().Single();
            // The bark carries the lower ExecutionOrder.
            Assert.True(intro.ExecutionOrder < load.ExecutionOrder);
            var lineUp = game.Resolve<global::PlayMode.PlayModeStateModel>().LineUpResults;
            // Queued load first and bark second, the reverse of their execution order, so the
            // queue must reorder them.
            lineUp.AddLast(load);
            lineUp.AddLast(intro);
            game.Until(() => Bubble<IntroductionBubbleView>()?.IsOpen == true, "the introduction first");
            game.Frames(10);
            // Still island 51 while the introduction is open; island 52 loads only after the bark
            // is closed.
            Assert.Equal(51, Island(game).ID);
            game.Do("click closeButton");
            game.Until(() => Island(game).ID == 52, "the next island then");
        }

        /// <summary>Léa exploring her forest, whose knight stands 6 tiles right of the start passage, its introduction closed.</summary>
        private static GameSession InTheForest()
        {
            // User challenge 30 opens the forest world in place of Nordhavn.
            var game = Linked(2, "code-lea", 30);
            game.Until(() => Bubble<IntroductionBubbleView>()?.IsOpen == true, "the introduction");
            game.Do("click closeButton");
            game.Until(() => game.Shows("nameField"), "the title");
            return game;
        }

        /// <summary>
        /// Single throws unless the active island holds exactly one NPC.
        /// </summary>
        private static WorldObject.NPCObject.INPCObject Knight(GameSession game) => Island(game).WorldObjects.Values.OfType<WorldObject.NPCObject.INPCObject>().Single();

        [Fact]
        public void WalkingNearTheNpcOpensItsBarkBubbleWithItsText()
        {
            using var game = InTheForest();
            var bubble = Bubble<TriggerSystem.BarkBubbles.PlayBarkBubble.PlayBarkBubbleView>();
            Assert.False(bubble.IsOpen);
            game.Do("key RightArrow down");
            game.Until(() => bubble.IsOpen, "the knight's bark");
            game.Do("key RightArrow up");
            // When the bark opens, the player is within 3.5 of the knight.
            Assert.True(Vector2.Distance(At(game), Knight(game).Position) < 3.5f);
            Assert.Equal("Halte ! Je garde la clairière du renard.", bubble.Text);
        }

        [Fact]
        public void TheNpcsDecisionMakingWalksItAroundOnItsTicker()
        {
            using var game = InTheForest();
            var start = Knight(game).Position;
            // The knight starts at (6, 15, 0); the test passes as soon as it moves, with no input
            // from the player.
            Assert.Equal(new Vector3(6, 15, 0), start);
            game.Until(() => Knight(game).Position != start, "the knight walking");
        }
    }
}
