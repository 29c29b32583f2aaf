/*
 * Loads the main menu scene with a deep link string passed to the scene change.
 */
using Commands;
using SceneChange;
using UnityEngine;
using Worlds.Interfaces;
using Zenject;

namespace PlayMode.Commands
{
    public class GoToMainMenuCommand : ICommand
    {
        private readonly string mainMenuDeepLink;
        private readonly IPlayModeManager playModeManager;
        private readonly SceneChangeManager sceneManager;
        private readonly IWorldModel worldModel;

        public GoToMainMenuCommand(IPlayModeManager playModeManager, IWorldModel worldModel,
            SceneChangeManager sceneManager, [InjectOptional(Id = "MainMenuDeepLink")] string mainMenuDeepLink)
        {
            this.playModeManager = playModeManager;
            this.worldModel = worldModel;
            this.sceneManager = sceneManager;
            this.mainMenuDeepLink = mainMenuDeepLink;
        }

        public void Execute()
        {
            string deepLink;
            // A bound MainMenuDeepLink wins; otherwise the player's own world leads to
            // WorldsAndChallenges and any other world to ClassmateChallenges followed by the world
            // model's UserID, e.g. ClassmateChallenges/42 for user 42.
            if (string.IsNullOrEmpty(mainMenuDeepLink))
            {
                deepLink = playModeManager.IsPlayersWorld
                    ? "WorldsAndChallenges"
                    : $"ClassmateChallenges/{worldModel.UserID}";
            }
            else
            {
                deepLink = mainMenuDeepLink;
            }
            sceneManager.ChangeScene(GameScene.MainMenu, deepLink);
        }
    }
}
