/*
 * Drives the main menu end to end from the home section reached by the shared login helper. Each
 * test opens its own session in a using block so it is disposed afterwards. Tests click objects by
 * name, then check the shown objects, the current section read from the menu manager, or the
 * in-memory server store. Some tests first change state outside the UI, by editing the store or a
 * private field, and then wait for the game to react.
 */
using System;
using System.Linq;
using global::MainMenu;
using Newtonsoft.Json.Linq;
using Remote;
using UnityEngine;
using Xunit;

namespace Constellation.Tests.MainMenu
{
    public class MainMenuTests
    {
        [Fact]
        public void StudentOpensTheHomeWithHerSectionsAndNoNavBar()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            Assert.Equal(MainMenuSections.Home, game.Section());
            Assert.True(game.Shows("myAvatarBtn") && game.Shows("myClassroomBtn") && game.Shows("DefaultMainMenuBackground(Clone)"));
            Assert.False(game.Shows("navPortfolio"));
        }

        [Fact]
        public void HomeButtonsAndNavBarChangeSectionAndBackReturnsToThePreviousOne()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            // Opening a section from the home button and then switching with the nav bar leaves a
            // two-step history, so the back button has a previous section to return to.
            game.Open("myChallengesBtn", "WorldsAndChallenges(Clone)");
            game.Open("navMyClassroom", "MyClassroomPrefab(Clone)");
            Assert.Equal(MainMenuSections.MyClassroom, game.Section());
            Assert.False(game.Shows("WorldsAndChallenges(Clone)"));

            game.Open("MainMenuGoBackBtn", "WorldsAndChallenges(Clone)");
            Assert.Equal(MainMenuSections.MyChallenges, game.Section());
        }

        [Fact]
        public void MyClassroomShowsTheTeacherAndClassmatesButNotHerself()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            game.Open("myClassroomBtn", "ClassmateBtn(Clone)");
            // Classmate buttons fill in after their prefab appears, so the test waits for one
            // known name before taking a single snapshot of the shown text.
            game.Until(() => game.Show().Contains("nameField: Tom"), "Tom's button");
            var shown = game.Show();
            Assert.Contains("groupNameField: Les Explorateurs", shown);
            Assert.Contains("nameField: Mme Tremblay", shown);
            Assert.DoesNotContain("nameField: Léa", shown);
        }

        [Fact]
        public void PortfolioListsTheCompletedWorkAndRemovesItAfterTheAlert()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            game.Open("myAvatarBtn", "navPortfolio");
            game.Open("navPortfolio", "portfolioChallengeBlockPrefab(Clone)");
            Assert.Contains("worldNameLabel: Nordhavn", game.Show());

            // Deleting goes through a confirmation popup. Afterwards the store entry with id 31
            // must list user 2 in removed_from_portfolio, so the entry stays in the store.
            game.Open("deleteButton", "TwoTextAlertPopup(Clone)");
            game.Do("click ConfirmButton");
            game.Until(() => !game.Shows("portfolioChallengeBlockPrefab(Clone)"), "the block removed");
            var entry = game.Store.UserChallenges.First(x => (int)x["id"] == 31);
            Assert.Contains(2, entry["removed_from_portfolio"].Values<int>());
        }

        [Fact]
        public void RefreshReloadsTheUserFromTheServer()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            // The store is edited directly, so the client sees the new display name only after the
            // refresh button fetches the user again.
            game.Store.Users.First(x => (int)x["id"] == 2)["displayName"] = "Léa B.";
            game.Do("click RefreshCacheBtn");
            game.Until(() => game.Resolve<Users.Interfaces.IPlayer>().DisplayName == "Léa B.", "the refreshed user");
        }

        [Fact]
        public void LogoutReturnsToTheLoginScreen()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            game.Do("click LogoutBtn");
            game.Until(() => game.Scene == "LoginScreen" && game.Shows("usernameInput"), "the login screen");
            Assert.False(game.Resolve<ILoginManager>().LoggedIn);
        }

        [Fact]
        public void QuitEndsTheGameAndFullScreenToggles()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            var fullScreen = Screen.fullScreen;
            game.Do("click FullScreenBtn");
            Assert.NotEqual(fullScreen, Screen.fullScreen);
            game.Do("click QuitButton");
            game.Until(() => EngineLoop.QuitRequested, "the quit");
        }

        [Fact]
        public void ThirtyMinutesWithoutInteractionLogOut()
        {
            using var game = MainMenuGame.Open("lea", "lea123");
            var loginManager = game.Resolve<ILoginManager>();
            // Moving the private lastInteraction field back 31 minutes puts it past a
            // thirty-minute idle limit without any real waiting. If the field is renamed, GetField
            // returns null and the test fails here.
            loginManager.GetType().GetField("lastInteraction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(loginManager, DateTime.Now.AddMinutes(-31));
            game.Until(() => game.Scene == "LoginScreen", "the idle logout");
        }
    }
}
