using Commands;
using Isometric.Cameras;
using SceneObjectManagement;
using TurnManagement;
using WorldObject.Player;
using Zenject;

namespace PlayMode.Commands
{
    /// <summary>
    /// Places the player, makes the camera follow it, and registers it with the turn manager.
    /// </summary>
    public class SpawnPlayerCommand : ICommand
    {
        private readonly PlayModeCamera camera;
        private readonly PassageManager passageManager;
        private readonly PlayModeStateModel model;
        private readonly IPlayerCharacter player;
        private readonly int prevSubWorldID;
        private readonly TurnManager turnManager;

        public SpawnPlayerCommand(IPlayerCharacter player, PassageManager passageManager, PlayModeCamera camera, TurnManager turnManager, PlayModeStateModel model,
            [Inject(Id = "PrevSubWorld")]int prevSubWorldID)
        {
            this.model = model;
            this.player = player;
            this.passageManager = passageManager;
            this.camera = camera;
            this.turnManager = turnManager;
            this.prevSubWorldID = prevSubWorldID;
        }

        public void Execute()
        {
            // Spawn where defined
            if (model.IsJumpingIsland)
            {
                player.Position = passageManager.PassageSW.SpawnPoint;
            }
            else if (prevSubWorldID <= 0)
            {
                // Spawn at the SpawnPointTile as no information about the previous subworld could be obtained
                player.Position = passageManager.PassageSW.SpawnPoint;
            }
            // Spawn next to the previous world picture
            else if (passageManager.PassageSW.Connection == prevSubWorldID)
            {
                // Move in front of the TP to SW
                player.Position = passageManager.PassageSW.SpawnPoint;
            }
            else if (passageManager.PassageNE.Connection == prevSubWorldID)
            {
                // Move in front of the TP to NE
                player.Position = passageManager.PassageNE.SpawnPoint;
            }
            else
            {
                // Spawn at the SpawnPointTile as no connection was found
                player.Position = passageManager.PassageSW.SpawnPoint;
            }

            // Configure Camera
            camera.CharacterToFollow = player;

            // Add Player as current actor to the TurnManager's list
            turnManager.AddActor(player, true);
        }
    }
}
