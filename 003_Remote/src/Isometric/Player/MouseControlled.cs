/*
 * Turns world clicks into turn-based movement. A click either requests a stop, if the agent is
 * already walking, or asks the agent for a route. The route callback trims the path to what the
 * actor's action points allow, sets it on the agent and shows an approval indicator at the cursor.
 * It then raises ActionPerformedEventHandler with the points spent and whether the full path fits,
 * and Tick finishes a requested stop or pause once the character lands on whole coordinates.
 */
using System;
using AStar_2D;
using Isometric.Pathfinding;
using Isometric.Pathfinding.Agents;
using PlayMode;
using PlayMode.MovementIndicator;
using TurnManagement;
using UnityEngine;
using WorldObject.Player;
using Zenject;

namespace Isometric.Player
{
    public class MouseControlled : ITurnBasedAction, ITickable
    {
        public event EventHandler<ActionPerformedArgs> ActionPerformedEventHandler;

        public MouseControlled(PlayerCharacterModel model,
            PathfindingManager pathfindingManager,
            ITurnBasedActor turnBasedActor,
            WorldClickReceiver worldClickReceiver,
            PlayModeStateModel stateModel,
            IsoAgent isoAgent, 
            MovementApprovedIndicator.Factory approvedIndicatorFactory,
            [Inject(Id = "CameraCanvas")] Canvas cameraCanvas)
        {
            this.model = model;
            this.turnBasedActor = turnBasedActor;
            this.pathfindingManager = pathfindingManager;
            this.isoAgent = isoAgent;
            this.approvedIndicatorFactory = approvedIndicatorFactory;
            // The agent's walking speed is fixed at MOVE_SPEED when this controller is built.
            this.isoAgent.MoveSpeed = MOVE_SPEED;
            this.playModeState = stateModel;
            this.cameraCanvas = cameraCanvas;
            worldClickReceiver.ClickEvent += OnWorldClickContinue;
        }
        
        public void Tick()
        {
            // Freezing waits until x, y and z are whole numbers, so the agent stops on a tile
            // rather than between tiles; Unity's Vector3 equality is approximate. Until then
            // stopMoving stays set and the check repeats every frame.
            if (stopMoving || playModeState.Paused)
            {
                var currentPosition = new Vector3(model.Position.x, model.Position.y, model.Position.z);
                var intCurrentPosition = new Vector3(Mathf.RoundToInt(model.Position.x), Mathf.RoundToInt(model.Position.y), Mathf.RoundToInt(model.Position.z));

                if (currentPosition == intCurrentPosition)
                {
                    isoAgent.InitializePosition();
                    isoAgent.ChangeState(AgentState.Freeze);  
                    stopMoving = false;
                }
            }
        }

        private void OnWorldClickContinue(object sender, WorldClickArgs args)
        {
            // Clicks are ignored when there is no pathfinding manager, while the game is paused,
            // or while object interaction is blocked.
            if (pathfindingManager == null || playModeState.Paused || !playModeState.CanInteractWithObjects)
            {
                return;
            }

            // Every accepted click sets this to 100, replacing its starting value of 1, before the
            // route is costed.
            tilesMovedPerActionPoint = 100;
            
            // A click during movement only asks Tick to stop the agent at the next whole tile and
            // does not start a new route.
            if (isoAgent.IsMoving)
            {
                stopMoving = true;
            }
            else
            { 
                // The route is found asynchronously, and OnPathFound receives the result.
                isoAgent.FindRoute(args.ClickLocation, OnPathFound);
            }
        }

        private void OnPathFound(Path foundPath, PathRequestStatus status)
        {
            if (status == PathRequestStatus.Success)
            {
                var movementApprovedIndicator = approvedIndicatorFactory.Create();
                var rectTransform = cameraCanvas.transform as RectTransform;
                // The indicator is placed where the mouse is when the callback runs. That screen
                // point is converted into the camera canvas's local space and then back to world
                // space.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, cameraCanvas.worldCamera, out var position);
                movementApprovedIndicator.transform.position = cameraCanvas.transform.TransformPoint(position);
                var tilesToBeMoved = foundPath.NodeCount-1; //We don't wanna count the tile where the char is located 
                Path path;
                var completed = true;
                // Example at 100 tiles per point: 2 action points allow 200 tiles, so a 250-node
                // path (249 tiles) is clamped to 200 and marked incomplete.
                var maxTilesAbleToMove = turnBasedActor.AvailableActionPoints * tilesMovedPerActionPoint;

                if (tilesToBeMoved > maxTilesAbleToMove)
                {
                    path = PathfindingUtils.ClampPath(foundPath, maxTilesAbleToMove);
                    completed = false;
                }
                else
                {
                    path = foundPath;
                }

                isoAgent.SetRoute(path);
                // The decimal cast keeps the division fractional before it is rounded up: 200
                // tiles cost 2 points and 50 tiles cost 1. With 0 action points both the limit and
                // the cost are 0.
                var requiredActionPoints = (int) Math.Ceiling((decimal) Math.Min(tilesToBeMoved, maxTilesAbleToMove) / tilesMovedPerActionPoint);

                ActionPerformedEventHandler?.Invoke(this, new ActionPerformedArgs(requiredActionPoints, completed));
            }
            else
            {
                // A failed search notifies the agent and reports zero points spent with completed
                // set to false.
                isoAgent.OnDestinationUnreachable();
                ActionPerformedEventHandler?.Invoke(this, new ActionPerformedArgs(0, false));
            }
        }

        private readonly MovementApprovedIndicator.Factory approvedIndicatorFactory;
        private readonly Canvas cameraCanvas;
        readonly PlayerCharacterModel model;
        readonly Pathfinding.Agents.IsoAgent isoAgent;
        readonly PathfindingManager pathfindingManager;
        readonly PlayModeStateModel playModeState;
        readonly ITurnBasedActor turnBasedActor;
        private bool stopMoving;

        private int tilesMovedPerActionPoint = 1;
        private int typeMove;
        private const float MOVE_SPEED = 5;
    }
}
