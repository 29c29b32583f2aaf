/*
 * Drives the world editor through a GameSession. Tests reach it by logging in and clicking through
 * the challenge list (PlayFirstChallenge, OpenChallenge) or by a deep link, then place, drag,
 * select and edit objects, islands and texts with Do and Mouse commands. Helpers hand back live
 * objects such as the WEStateModel selection, so later checks read positions, orientation, saved
 * flags and AI state directly. Persistence is checked on game.Store records for user challenge 32
 * and its world, subworlds and text entries. These checks use Until, since the store changes only
 * after the click's request is handled.
 */
using System;
using System.Linq;
using Database.Rules;
using Database.Rules.Prerequisites;
using Newtonsoft.Json.Linq;
using TextManagement;
using UnityEngine;
using WorldEditing.Models;
using WorldObject;
using WorldObject.DecorationObject;
using Worlds.Interfaces;
using Constellation.Tests.MainMenu;
using Xunit;

namespace Constellation.Tests.WorldEditor
{
    /// <summary>Léa opens her challenge to revise (L'île mystérieuse, user challenge 32, world 42) from her challenges list.</summary>
    public class WorldEditorTests
    {
        /// <summary>Logs the user in and clicks the play button of her first challenge (a teacher's: her first world, whose block opens by the clicks given).</summary>
        internal static void PlayFirstChallenge(GameSession game, string user, string password, params string[] opening)
        {
            // After login a news popup shows, and its doneBtn must be clicked before the main
            // menu's buttons appear.
            game.LogIn(user, password);
            game.Until(() => game.Shows("doneBtn"), "the news after login");
            game.Do("click doneBtn");
            game.Until(() => game.Shows("myChallengesBtn"), "the main menu");
            game.Do("click myChallengesBtn");
            // Waits for the target of the first opening click, or for playButton when no opening
            // clicks are given.
            game.Until(() => game.Shows(opening.FirstOrDefault() ?? "playButton"), "the challenges");
            // Clicks the opening names in order, then playButton; for example ("headerButton",
            // "editButton") clicks those two, then play.
            game.ClickEach(opening.Append("playButton").ToArray());
        }

        internal static GameSession OpenChallenge(GameSession game = null)
        {
            // A given session is reused, so a test can change Store records before the login
            // happens.
            game ??= new GameSession();
            PlayFirstChallenge(game, "lea", "lea123");
            // Ready only when the WorldEditor scene is loaded and the teacher's comment popup is
            // shown.
            game.Until(() => game.Scene == "WorldEditor" && game.Shows("TitleMultipleTextsPopup"), "the editor and the teacher's comment");
            return game;
        }

        /// <summary>
        /// First throws if record 32 is no longer in the store.
        /// </summary>
        private static JObject UserChallenge(GameSession game) => game.Store.UserChallenges.First(x => (int)x["id"] == 32);

        /// <summary>Opens the panel of the button named so and places the object named so; it stays selected.</summary>
        internal static IWorldObject Place(GameSession game, string panelButton, string name)
        {
            game.Do("click " + panelButton);
            game.Until(() => game.Shows(name + "_AddObjectButton"), "the panel of " + name);
            game.Do("click " + name + "_AddObjectButton");
            // Placing an object selects it, so the editor state's SelectedObject is how the new
            // object is found.
            var state = game.Resolve<WEStateModel>();
            game.Until(() => state.SelectedObject != null, name + " placed");
            return state.SelectedObject;
        }

        /// <summary>
        /// The tree is listed as Sapin in the world objects panel and is cast to IDecorationObject.
        /// </summary>
        internal static IDecorationObject PlaceTree(GameSession game) => (IDecorationObject)Place(game, "openWorldObjectPanelButton", "Sapin");

        /// <summary>Moves the mouse onto the object and clicks it, as a user selects it.</summary>
        internal static void ClickObject(GameSession game, IWorldObject obj)
        {
            // The mouse is moved to the object's transform position before the object is clicked
            // by name.
            game.Mouse(obj.Transform.position);
            game.Do("click " + GameSession.Named(obj.Transform.gameObject));
        }

        [Fact]
        public void OpeningAChallengeLoadsTheWorldItsTextsAndCreatesTheChapterSubworlds()
        {
            using var game = OpenChallenge();
            var world = game.Resolve<IWorld>();
            // World 42 opens on subworld 53, with two subworld records for it in the store.
            Assert.Equal(42, world.ID);
            Assert.Equal(53, world.ActiveSubWorld.ID);
            Assert.Equal(new[] { "Arrivée", "Le secret" }, world.SubWorlds.Select(x => x.Name));
            Assert.Equal(2, game.Store.SubWorlds.Count(x => (int)x["world"] == 42));
            // Seven words in all, the same count the intro text alone gives in the text editor
            // tests below.
            Assert.Equal(7, game.Resolve<ITextEntryManager>().WordCount);
            // The teacher's comment popup is part of the shown text.
            Assert.Contains("Ajoute une conclusion", game.Show());
            Assert.True(game.Shows("needRevisionIndicator"), "the active subworld's text needs revision");
        }

        /// <summary>
        /// Counts loaded, active objects named tree_pine(Clone), one per tree in the scene.
        /// </summary>
        private static int Trees() => UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Count(t => t.name == "tree_pine(Clone)");

        [Fact]
        public void TheObjectPanelFiltersByThemeAndCategory()
        {
            using var game = OpenChallenge();
            game.Do("click openWorldObjectPanelButton");
            game.Until(() => game.Shows("Sapin_AddObjectButton"), "the objects panel");
            var panel = GameObject.Find("ObjectPanel(Clone)").transform;
            // Names of the panel's active add buttons in order, with the _AddObjectButton suffix
            // removed; GetComponentsInChildren skips inactive ones by default, so filtering shows
            // up as a shorter list.
            string Listed() => string.Join(" ", panel.GetComponentsInChildren<Transform>().Where(t => t.name.EndsWith("_AddObjectButton")).Select(t => t.name.Replace("_AddObjectButton", "")));
            void Click(Transform button) => game.Do("click " + GameSession.Named(button.gameObject));
            Assert.Equal("Château Clôture Cône Lampadaire Maison Sapin Trottoir", Listed());
            // Clicks the parent of the Médiéval label, the theme filter, which drops Château and
            // Sapin from the list.
            Click(panel.GetComponentsInChildren<TMPro.TMP_Text>().First(t => t.text == "Médiéval").transform.parent);
            game.Frames(2);
            Assert.Equal("Clôture Cône Lampadaire Maison Trottoir", Listed());
            // Category buttons sit under FilterObjectBarColorizer after child 0, so category c is
            // child 1 + c; child 0 clears the category filter, and the list goes back to the
            // theme's five.
            Click(panel.Find("FilterObjectBarColorizer").GetChild(1 + (int)global::Database.Metadata.Category.Chainables));
            game.Frames(2);
            Assert.Equal("Clôture Trottoir", Listed());
            Click(panel.Find("FilterObjectBarColorizer").GetChild(0));
            game.Frames(2);
            Assert.Equal("Clôture Cône Lampadaire Maison Trottoir", Listed());
            // Tous clears the theme filter; clicking it twice shows the full list both times, so
            // it does not toggle.
            var all = panel.GetComponentsInChildren<TMPro.TMP_Text>().First(t => t.text == "Tous").transform.parent;
            Click(all);
            game.Frames(2);
            Assert.Equal("Château Clôture Cône Lampadaire Maison Sapin Trottoir", Listed());
            Click(all);
            game.Frames(2);
            Assert.Equal("Château Clôture Cône Lampadaire Maison Sapin Trottoir", Listed());
        }

        [Fact]
        public void PlacingADecorationFromThePanelLeavesItSelectedAndUnsaved()
        {
            using var game = OpenChallenge();
            var tree = PlaceTree(game);
            // The tree's prefab id is 103, and it stays unsaved until confirmed.
            Assert.Equal(103, tree.PrefabId);
            Assert.False(tree.IsSaved);
            Assert.Equal(1, Trees());
            // The radial menu's rotate button shows because the new tree is still selected.
            Assert.True(game.Shows("rotateBtn"));
        }

        [Fact]
        public void PlacingAnNPCFromItsPanelLeavesItSelectedAndListsItAsRecentlyUsed()
        {
            using var game = OpenChallenge();
            // Placing the NPC also lists it in the recently used NPC panel, where the shown tree
            // text nests its add button.
            Assert.Equal(362653873, Place(game, "openNPCPanelButton", "Chevalier").PrefabId);
            Assert.Contains("RecentlyUsedNPCPanel\n  Chevalier_AddObjectButton", game.Show());
            // the panel keeps three: the fourth NPC takes the oldest's button, which loads its icon again
            var recent = GameObject.Find("RecentlyUsedNPCPanel").transform;
            foreach (var name in new[] { "Brigadière", "Cheval", "Dragon" })
            {
                Place(game, "openNPCPanelButton", name);
                // Each newly placed NPC's button becomes child 0; after the first three, Dragon is
                // the fourth and takes the oldest's button.
                game.Until(() => recent.GetChild(0).name == name + "_AddObjectButton", name + " recently used");
            }
            // Right after, the reused button's icon image is inactive while its icon loads again.
            Assert.False(recent.GetChild(0).GetComponent<WorldEditing.UIElements.AddNPCButton>().IconImage.gameObject.activeSelf);
        }

        [Fact]
        public void TheObjectPanelOpenedAgainLoadsItsIconsAgain()
        {
            using var game = OpenChallenge();
            game.Do("click openWorldObjectPanelButton");
            game.Until(() => game.Shows("Sapin_AddObjectButton"), "the objects panel");
            game.Do("click openNPCPanelButton");
            game.Do("click openWorldObjectPanelButton");
            // The wait ends only when the objects panel shows again and every decoration button's
            // icon image is active.
            game.Until(() => game.Shows("Sapin_AddObjectButton")
                && UnityEngine.Object.FindObjectsOfType<WorldEditing.UIElements.AddDecorationObjectButton>().All(b => b.IconImage.gameObject.activeSelf), "the icons loaded again");
        }

        [Fact]
        public void TheRadialMenuRotatesDuplicatesCancelsAndTrashes()
        {
            using var game = OpenChallenge();
            var tree = PlaceTree(game);
            var state = game.Resolve<WEStateModel>();
            // The orientation before any rotation; one rotation changes it, and a second, after
            // the drop, brings it back.
            var orientation = ((WorldObject.Base.BaseObjectFacade)tree).Orientation;
            game.Do("click rotateBtn");
            Assert.NotEqual(orientation, ((WorldObject.Base.BaseObjectFacade)tree).Orientation);
            // Dragged onto tile (20, 20), where confirming succeeds and saves the tree.
            Drag(game, tree, 20, 20);
            game.Do("click confirmBtn");
            Assert.True(tree.IsSaved);
            // Clicked by name without moving the mouse, which is still where the drag released it.
            game.Do("click " + GameSession.Named(tree.Transform.gameObject));
            game.Until(() => game.Shows("rotateBtn"), "the tree selected where it was dropped");
            game.Do("click rotateBtn");
            Assert.Equal(orientation, ((WorldObject.Base.BaseObjectFacade)tree).Orientation);
            game.Do("click confirmBtn");
            void Select()
            {
                ClickObject(game, tree);
                game.Until(() => game.Shows("duplicateBtn"), "the tree selected");
            }
            Select();
            game.Do("click duplicateBtn");
            // Duplicating selects the copy, a second tree; cancelling then removes the unsaved
            // copy and clears the selection.
            game.Until(() => state.SelectedObject != tree && state.SelectedObject != null, "the copy selected");
            Assert.Equal(2, Trees());
            game.Do("click cancelBtn");
            game.Frames(2);
            Assert.Null(state.SelectedObject);
            Assert.Equal(1, Trees());
            Select();
            // Trash removes the selected saved tree, leaving no tree in the scene.
            game.Do("click trashBtn");
            game.Frames(2);
            Assert.Equal(0, Trees());
        }

        /// <summary>Presses the object, moves the mouse onto iso tile (x, y) and releases it, as a drag does.</summary>
        internal static void Drag(GameSession game, IWorldObject obj, float x, float y)
        {
            // Frames between the steps let the press, the move and the release each happen in
            // frames of their own.
            game.Frames(2);
            var go = obj.Transform.gameObject;
            game.Mouse(go.transform.position);
            game.Do("press " + GameSession.Named(go));
            game.Frames(2);
            // The tile centre (x + 0.5, y + 0.5) is turned into a screen point by the IsoWorld
            // above the object.
            game.Mouse(go.GetComponentInParent<IsoTools.IsoWorld>().IsoToScreen(new Vector3(x + 0.5f, y + 0.5f, 0)));
            game.Frames(3);
            game.Do("release");
            game.Frames(2);
        }

        [Fact]
        public void AnObjectOffTheIslandIsRefusedThenDraggedOntoItAndConfirmed()
        {
            using var game = OpenChallenge();
            var tree = PlaceTree(game);
            var state = game.Resolve<WEStateModel>();
            // The new tree is refused where it was placed, so confirming leaves it selected and
            // unsaved.
            game.Do("click confirmBtn");
            Assert.Same(tree, state.SelectedObject);
            Drag(game, tree, 5, 5);
            // The drop lands exactly on tile (5, 5); confirming there saves the tree and clears
            // the selection.
            Assert.Equal(new Vector3(5, 5), tree.Position);
            game.Do("click confirmBtn");
            Assert.True(tree.IsSaved);
            Assert.Null(state.SelectedObject);
        }

        [Fact]
        public void WhenTheTimeOfATimedChallengeRunsOutTheWorkIsHandedIn()
        {
            using var game = new GameSession();
            var zoe = game.Store.UserChallenges.First(x => (int)x["id"] == 34);
            zoe["status"] = "NEED_REVISION";
            // TimePassed counts seconds toward 600, the value stored at hand-in below, so 590
            // makes the time run out after about ten seconds.
            zoe["data"]["TimePassed"] = 590;
            PlayFirstChallenge(game, "zoe", "zoe123");
            game.Until(() => game.Show().Contains("Le temps est écoulé"), "the time out");
            game.Do("click ConfirmButton");
            // Confirming hands the work in: status WAITING_FOR_VALIDATION, and TimePassed stored
            // at the full 600.
            game.Until(() => (string)zoe["status"] == "WAITING_FOR_VALIDATION", "the work handed in");
            Assert.Equal(600, (int)zoe["data"]["TimePassed"]);
        }

        [Fact]
        public void ATimedChallengeWarnsWhenFiveMinutesAreLeft()
        {
            using var game = new GameSession();
            var zoe = game.Store.UserChallenges.First(x => (int)x["id"] == 34);
            zoe["status"] = "NEED_REVISION";
            // 290 of 600 leaves 310, so the five-minute warning comes after about ten seconds,
            // while the ten-minute mark is already past and never shows.
            zoe["data"]["TimePassed"] = 290;
            PlayFirstChallenge(game, "zoe", "zoe123");
            game.Until(() => game.Show().Contains("Il reste 5 minutes!"), "the warning");
            Assert.DoesNotContain("Il reste 10 minutes!", game.Show());
        }

        [Fact]
        public void AWriteAsYouBuildChallengeEarnsPointsByWritingThatPayForObjectsAndAreSavedWithItsTitle()
        {
            using var game = MainMenuGame.Open("zoe", "zoe123");
            game.Open("myChallengesBtn", "playButton");
            game.Frames(30);
            // The challenge is picked by its title's row, after 30 frames give the list time to
            // fill.
            game.ClickIn("La cabane des mots", "playButton");
            game.Until(() => game.Shows("nextBtn"), "the challenge's introduction");
            // The introduction is stepped through: next, then the world name is typed, then next
            // and finish.
            game.Do("click nextBtn");
            game.Do("type worldNameInputField La cabane de Zoé");
            game.Do("click nextBtn");
            game.Do("click finishBtn");
            var points = game.Resolve<WorldEditing.WriteAsYouBuild.WriteAsYouBuildModel>();
            // Starts with 3 points; the tree costs 2, leaving 1, and the four typed words then
            // bring it to 5.
            Assert.Equal(3, points.BpCount);
            var tree = PlaceTree(game);
            Drag(game, tree, 20, 20);
            game.Do("click confirmBtn");
            Assert.Equal(1, points.BpCount);
            ClickObject(game, tree);
            game.Until(() => game.Shows("addTriggerBtn"), "the tree selected");
            game.Do("click addTriggerBtn");
            game.Until(() => game.Shows("confirmTextEditorBtn"), "the text editor");
            game.Do("type InputField Un grand sapin vert");
            game.Do("click confirmTextEditorBtn");
            Assert.Equal(5, points.BpCount);
            game.Do("click openWorldObjectPanelButton");
            game.Until(() => game.Shows("Château_AddObjectButton"), "the objects panel");
            game.Do("click Château_AddObjectButton");
            // The castle is refused with the prompt to write more, even with 5 points.
            game.Until(() => game.Show().Contains("Écris encore un peu"), "the price refused");
            game.Do("click ConfirmButton");
            game.Do("click saveButton");
            // FirstOrDefault and the ?. chain let the wait keep polling while no record for
            // challenge 27 and student 4 exists yet.
            JToken Work() => game.Store.UserChallenges.FirstOrDefault(x => (int)x["challenge_id"] == 27 && (int)x["student_id"] == 4);
            game.Until(() => (int?)Work()?["data"]?["BuildPointCount"] == 5, "the points saved");
            // The world name typed in the introduction is saved on the world record that the user
            // challenge points to.
            Assert.Equal("La cabane de Zoé", (string)game.Store.Worlds.First(x => (int)x["id"] == (int)Work()["world_id"])["name"]);
        }

        [Fact]
        public void ALoadedObjectRotatedAndSavedIsStoredOnceWithItsNewOrientation()
        {
            // Opens the editor by deep link on user challenge 30, whose island holds a single
            // knight.
            using var game = PlayMode.PlayModeTests.Linked(2, "code-lea", 30, "WorldEditor");
            var world = game.Resolve<IWorld>();
            game.Until(() => world.ActiveSubWorld?.WorldObjects.Count > 0, "Léa's knight");
            ClickObject(game, world.ActiveSubWorld.WorldObjects.Values.Single());
            game.Until(() => game.Shows("rotateBtn"), "the knight selected");
            game.Do("click rotateBtn");
            game.Do("click confirmBtn");
            game.Do("click saveButton");
            JToken Knights() => game.Store.SubWorlds.First(x => (int)x["id"] == 50)["content"]["NPCInstances"];
            // Ends once the first NPC entry's orientation differs from 1 or a second entry
            // appears, so an appended copy fails Single below.
            game.Until(() => (int)Knights()[0]["Orientation"] != 1 || Knights().Count() > 1, "the knight saved");
            Assert.Single(Knights());
        }

        /// <summary>Clicks the named button of the island of the subworld panel named so.</summary>
        internal static void ClickIsland(GameSession game, string name, string button)
        {
            WorldEditing.UIElements.Subworld.SelectSubWorldBtn Listed() =>
                UnityEngine.Object.FindObjectsOfType<WorldEditing.UIElements.Subworld.SelectSubWorldBtn>().FirstOrDefault(x => x.Subworld.Name == name);
            game.Until(() => Listed() != null, "the island " + name + " listed");
            var island = Listed().transform;
            // A null button clicks the entry itself, selecting the island; otherwise the named
            // child button is clicked.
            game.Do("click " + GameSession.Named(button == null ? island.gameObject : island.Find(button).gameObject));
            game.Frames(2);
        }

        [Fact]
        public void IslandsAreAddedDuplicatedAndVisited()
        {
            using var game = OpenChallenge();
            // Counts world 42's subworld records, which start at 2; adding makes 3, and
            // duplicating the new island makes 4.
            int Islands() => game.Store.SubWorlds.Count(x => (int?)x["world"] == 42);
            game.Do("click openSubworldPanelBtn");
            game.Until(() => game.Shows("AddSubworldBtnPrefab(Clone)"), "the islands");
            game.Do("click AddSubworldBtnPrefab(Clone)");
            game.Until(() => Islands() == 3, "the island added");
            game.Frames(10);
            // The added island is listed as Nouvelle île.
            ClickIsland(game, "Nouvelle île", "duplicateBtn");
            game.Until(() => Islands() == 4, "the island duplicated");
            var world = game.Resolve<IWorld>();
            // Selecting Le secret and then clicking goEditSubworldBtn makes it the active island.
            ClickIsland(game, "Le secret", null);
            game.Do("click goEditSubworldBtn");
            game.Until(() => world.ActiveSubWorld?.Name == "Le secret", "the second island");
        }

        [Fact]
        public void APassagesRadialMenuGoesToTheIslandItLeadsTo()
        {
            using var game = OpenChallenge();
            // The passage is the parent of the child named outroPassage.
            var passage = UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == "outroPassage").parent.gameObject;
            game.Do("click closeBtn");
            game.Mouse(passage.transform.position);
            game.Do("click " + passage.name);
            game.Until(() => game.Shows("goToSubworldBtn"), "the passage selected");
            // The passage leads to Le secret, which becomes the active island.
            game.Do("click goToSubworldBtn");
            game.Until(() => game.Resolve<IWorld>().ActiveSubWorld?.Name == "Le secret", "the next island");
        }

        [Fact]
        public void APositionIsValidOnlyWhollyOnTheGroundAndFreeOfObjectsOfTheSameKind()
        {
            using var game = OpenChallenge();
            bool ValidAt(IWorldObject obj, float x, float y)
            {
                // Drags the object onto the tile and returns whether TryConfirmPosition accepts it
                // there.
                Drag(game, obj, x, y);
                return obj.TryConfirmPosition();
            }
            var first = PlaceTree(game);
            // The first tree is refused at (24, 5) and accepted at (23, 23).
            Assert.False(ValidAt(first, 24, 5));
            Assert.True(ValidAt(first, 23, 23));
            game.Do("click confirmBtn");
            var second = PlaceTree(game);
            // The second tree is refused on the first one's tile (23, 23) but accepted at (0, 0).
            Assert.False(ValidAt(second, 23, 23));
            Assert.True(ValidAt(second, 0, 0));
        }

        private static void OpenIntroText(GameSession game)
        {
            // The intro text is reached through its block in the all-triggers panel.
            game.Do("click openAllTriggersPanel");
            game.Until(() => game.Shows("IntroTriggerBlockPrefab(Clone)"), "the triggers panel");
            game.Do("click IntroTriggerBlockPrefab(Clone)");
        }

        [Fact]
        public void TheIntroTextWrittenInTheTextEditorIsSavedToTheServer()
        {
            using var game = OpenChallenge();
            OpenIntroText(game);
            game.Until(() => game.Shows("confirmTextEditorBtn"), "the text editor");
            Assert.Contains("Notre bateau arrive sur une île inconnue.", game.Show());
            // The seven-word intro becomes nine words, which WordCount reflects after confirming.
            game.Do("type InputField Notre bateau arrive sur une île inconnue et mystérieuse.");
            game.Do("click confirmTextEditorBtn");
            JObject Entry() => game.Store.TextEntries.First(x => (int)x["id"] == 63);
            // Text entry 63 holds two revisions beforehand; the wait ends when a third is stored.
            game.Until(() => Entry()["revisions"].Count() == 3, "the revision saved");
            Assert.Contains(Entry()["revisions"], r => (string)r["studentText"] == "Notre bateau arrive sur une île inconnue et mystérieuse.");
            Assert.Equal(9, game.Resolve<ITextEntryManager>().WordCount);
        }

        [Fact]
        public void TheTextEditorShowsTheTeachersCommentAndCancellingKeepsTheText()
        {
            using var game = OpenChallenge();
            OpenIntroText(game);
            game.Until(() => game.Shows("commentTextEditorBtn"), "the text editor");
            game.Do("click commentTextEditorBtn");
            // The comment tab shows the teacher's comment field with its text.
            Assert.Contains("teacherCommentTxtField: Attention à l'orthographe.", game.Show());
            game.Do("click revisionTextEditorBtn");
            game.Do("type InputField Bonjour");
            // Cancelling after typing Bonjour stores no revision and leaves the word count at 7.
            game.Do("click cancelTextEditorBtn");
            game.Until(() => !game.Shows("TextEditorWindow(Clone)"), "the editor closed");
            Assert.Equal(2, game.Store.TextEntries.First(x => (int)x["id"] == 63)["revisions"].Count());
            Assert.Equal(7, game.Resolve<ITextEntryManager>().WordCount);
        }

        [Fact]
        public void AnNPCsTextEditorMakesItWalkOrStandUntilItHasAText()
        {
            using var game = OpenChallenge();
            var npc = Place(game, "openNPCPanelButton", "Chevalier");
            // The placed NPC is also an AI.IAiController, whose AIEnabled the walk and idle
            // buttons switch on and off.
            var knight = (AI.IAiController)npc;
            Drag(game, npc, 20, 20);
            game.Do("click confirmBtn");
            ClickObject(game, npc);
            game.Until(() => game.Shows("addTriggerBtn"), "the knight selected");
            game.Do("click addTriggerBtn");
            game.Until(() => game.Shows("WalkBtn"), "the walk and idle buttons");
            game.Do("click WalkBtn");
            Assert.True(knight.AIEnabled);
            game.Do("click IdleBtn");
            Assert.False(knight.AIEnabled);
            game.Do("click WalkBtn");
            // With walk chosen, typing a text turns AI off again.
            game.Do("type InputField Halte");
            Assert.False(knight.AIEnabled);
        }

        [Fact]
        public void TheSaveButtonPostsTheWorldAndTheChallengeStillToRevise()
        {
            using var game = OpenChallenge();
            game.Do("click saveButton");
            // Waits for updated_at to leave its seeded value, showing the save reached the store;
            // the status stays NEED_REVISION.
            game.Until(() => UserChallenge(game)["updated_at"].ToString() != "1726200000", "the challenge saved");
            Assert.Equal("NEED_REVISION", (string)UserChallenge(game)["status"]);
        }

        [Fact]
        public void SavingAndLoggingOutPostsTheWorldThenShowsTheLoginScreen()
        {
            using var game = OpenChallenge();
            game.Do("click saveAndLogoutButton");
            game.Until(() => game.Scene == "LoginScreen" && game.Shows("usernameInput"), "the login screen");
            // updated_at has left its seeded value, so the world was saved before the logout.
            Assert.NotEqual("1726200000", UserChallenge(game)["updated_at"].ToString());
        }

        [Fact]
        public void HandingInWithTooFewWordsShowsTheFeedbackThenSendsToTheTeacher()
        {
            using var game = OpenChallenge();
            // A minimum of 50 is far above the world's seven words, so the hand-in fails
            // validation and shows the feedback window.
            game.Resolve<IChallengeProvider>().CurrentChallenge.Rules.MinWordCount = 50;
            game.Do("click handInChallengeBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the revision warning");
            // Declining the revision warning cancels the hand-in; the next attempt is confirmed
            // and reaches validation.
            game.Do("click DenyButton");
            game.Until(() => !game.Shows("YesNoPopup(Clone)"), "the revision warning declined");
            game.Do("click handInChallengeBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the revision warning again");
            game.Do("click ConfirmButton");
            game.Until(() => game.Shows("ValidationFeedbackWindow(Clone)"), "the validation feedback");
            // With a minimum of 5 the seven words pass, so the hand-in question follows, and
            // confirming it sets WAITING_FOR_VALIDATION.
            game.Resolve<IChallengeProvider>().CurrentChallenge.Rules.MinWordCount = 5;
            game.Do("click handInChallengeBtn");
            game.Until(() => game.Shows("YesNoPopup(Clone)"), "the revision warning");
            game.Do("click ConfirmButton");
            game.Until(() => game.Show().Contains("Envoyer ton travail"), "the hand-in question");
            game.Do("click ConfirmButton");
            game.Until(() => game.Shows("CongratsBearPopUp(Clone)"), "the congratulations");
            Assert.Equal("WAITING_FOR_VALIDATION", (string)UserChallenge(game)["status"]);
            game.Do("click ConfirmButton");
            game.Until(() => game.Scene == "MainMenu" && game.Shows("myChallengesBtn"), "the main menu");
        }

        [Fact]
        public void TheValidatorReportsEachUnmetRule()
        {
            using var game = OpenChallenge();
            var rules = game.Resolve<IChallengeProvider>().CurrentChallenge.Rules;
            var validator = game.Resolve<ChallengeValidator>();
            // The loaded challenge's rules pass as they stand.
            Assert.Empty(validator.Validate(rules));
            // the intro's and the conclusion's word counts count only where that text is mandatory
            rules.MaxIntroWordCount = 3;
            rules.MinConclusionWordCount = 5;
            Assert.Empty(validator.Validate(rules));
            // With seven words, min 8 and max 3 both fail; the mandatory intro fails both min 10
            // and max 3, and the mandatory but absent conclusion gives DoesNotExist along with its
            // min-5 failure.
            rules.MinWordCount = 8;
            rules.MaxWordCount = 3;
            rules.MandatoryIntro = true;
            rules.MandatoryConclusion = true;
            rules.MinIntroWordCount = 10;
            Assert.Equal(new[] { ValidationResult.DoesNotMeetMinimumWords, ValidationResult.ExceedsMaximumWords,
                ValidationResult.IntroTextDoesNotMeetMinimumWords, ValidationResult.IntroTextExceedsMaximumWords,
                ValidationResult.ConclusionTextDoesNotExist, ValidationResult.ConclusionTextDoesNotMeetMinimumWords }, validator.Validate(rules));
        }

        [Fact]
        public void TheTeacherOpensHerWorldGetsAFirstSubworldAndRenamesItInTheSettingsWindow()
        {
            using var game = new GameSession();
            // The teacher's first challenge block opens with headerButton and then editButton
            // before play is clicked.
            PlayFirstChallenge(game, "prof", "prof123", "headerButton", "editButton");
            game.Until(() => game.Scene == "WorldEditor" && game.Resolve<IWorld>().ActiveSubWorld != null, "the editor");
            Assert.Equal(46, game.Resolve<IWorld>().ID);
            // Opening world 46 leaves exactly one subworld record for it.
            Assert.Single(game.Store.SubWorlds, x => (int)x["world"] == 46);
            game.Do("click showTeacherMenuBtn");
            game.Until(() => game.Shows("TeacherWorldSettingsWindow(Clone)"), "the settings window");
            game.Do("type nameField Mon monde");
            game.Do("click acceptButton");
            // Accepting the settings window saves the new name on world record 46.
            game.Until(() => (string)game.Store.Worlds.First(x => (int)x["id"] == 46)["name"] == "Mon monde", "the world saved");
        }
    }
}
