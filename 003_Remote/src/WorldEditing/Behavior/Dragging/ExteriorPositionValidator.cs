/*
 * Decides whether an exterior object, such as a passage, may be placed. Every tile it covers must
 * lie outside the pathfinding grid and must not overlap other objects apart from walls. One tile
 * must also sit just beyond one edge of the grid, and the object's longer face must be
 * perpendicular to that edge. It never accepts NPCs and never reports conflicts.
 */
using System.Collections.Generic;
using System.Linq;
using Installers;
using IsoTools;
using Isometric;
using Isometric.Pathfinding;
using UnityEngine;
using WorldObject;
using Zenject;

namespace WorldEditing.Behavior.Dragging
{
    public class ExteriorPositionValidator : MonoBehaviour, IPositionValidator
    {
        private PathfindingManager.Settings pathfindingSettings;
        private IsoWorldManager isoWorldManager;

        [Inject]
        public void Construct(
            PathfindingInstaller.Settings pathfindingInstallerSettings,
            IsoWorldManager isoWorldManager)
        {
            // The grid width and height used by the checks below come from these settings.
            pathfindingSettings = pathfindingInstallerSettings.PathfindingManagerSettings;
            this.isoWorldManager = isoWorldManager;
        }

        public bool IsValidPosition()
        {
            var isoObject = GetComponent<IsoObject>();

            var tilesSize = isoObject.size;
            // Every tile covered by the object is checked, and the first tile that fails rejects
            // the position.
            for (var dx = 0; dx < tilesSize.x; ++dx)
            {
                for (var dy = 0; dy < tilesSize.y; ++dy)
                {
                    var currentIsoTile = new Vector2(isoObject.position.x + dx, isoObject.position.y + dy);

                    // IsTileInsideWorldBounds is true for a tile inside the grid, and an exterior
                    // object may not cover any such tile.
                    if (IsTileInsideWorldBounds(currentIsoTile))
                    {
                        return false;
                    }

                    if (OnTopOfOtherObjects(currentIsoTile))
                    {
                        return false;
                    }
                }
            }

            if (!IsAdjacentToWorld(isoObject, out var corners))
            {
                return false;
            }

            // The direction of the grid edge that the object touches, for example (0, H) - (W, H)
            // = (-W, 0) for the row y = GridHeight.
            var objPassageAdjDirection = corners[0] - corners[1];

            // The longer side picks the face, and a square object uses its y side.
            var objectFace = isoObject.sizeX > isoObject.sizeY ?
                new Vector2(isoObject.sizeX, 0) :
                new Vector2(0, isoObject.sizeY);

            // A dot product of zero means perpendicular. Against edge (-W, 0), a 1x3 object gives
            // face (0, 3) and dot 0, so it is valid, while a 3x1 object gives (3, 0) and dot -3W,
            // so it is rejected.
            return Mathf.Approximately(Vector2.Dot(objPassageAdjDirection, objectFace), 0);
        }

        public bool IsValidNpcReceiver()
        {
            return false;
        }

        private bool IsTileInsideWorldBounds(Vector2 tilePosition)
        {
            // Valid coordinates run from 0 to GridWidth-1 and from 0 to GridHeight-1.
            return tilePosition.x >= 0 && tilePosition.x < pathfindingSettings.GridWidth &&
                   tilePosition.y >= 0 && tilePosition.y < pathfindingSettings.GridHeight;
        }

        private bool OnTopOfOtherObjects(Vector2 posToCheck)
        {
            // The object's own GameObject and anything tagged "Walls" do not count as overlaps.
            return IsoUtilsFunctions.GetObjectsAtPosition(posToCheck, isoWorldManager.IsoGroundWorld)
                .Any(x => x.GetInstanceID() != gameObject.GetInstanceID() && !x.CompareTag("Walls"));
        }

        /// <summary>
        /// A new empty list on each read, so ValidateDragPosition never highlights conflicts for
        /// this object.
        /// </summary>
        public IList<IIsoBaseObject> ConflictList => new List<IIsoBaseObject>();

        private bool IsAdjacentToWorld(IsoObject isoObject, out Vector2[] corners)
        {
            var isoObjectOccupation = isoObject.size;

            corners = new Vector2[2];
            for (var dx = 0; dx < isoObjectOccupation.x; ++dx)
            {
                for (var dy = 0; dy < isoObjectOccupation.y; ++dy)
                {
                    // The first covered tile that touches an edge decides which corners are
                    // returned.
                    var currentIsoTile = new Vector2(isoObject.tilePositionX + dx, isoObject.tilePositionY + dy);

                    // The row just past the grid on y, with x strictly between 0 and GridWidth, so
                    // a tile at x = 0 does not match.
                    if (Mathf.Approximately(currentIsoTile.y, pathfindingSettings.GridHeight) &&
                        currentIsoTile.x > 0 && currentIsoTile.x < pathfindingSettings.GridWidth)
                    {
                        corners[0] = new Vector2(0, pathfindingSettings.GridHeight);
                        corners[1] = new Vector2(pathfindingSettings.GridWidth, pathfindingSettings.GridHeight);
                        return true;
                    }

                    // The row just before the grid on y, at y = -1.
                    if (Mathf.Approximately(currentIsoTile.y, -1) &&
                        currentIsoTile.x > 0 && currentIsoTile.x < pathfindingSettings.GridWidth)
                    {
                        corners[0] = new Vector2(0, 0);
                        corners[1] = new Vector2(pathfindingSettings.GridWidth, 0);
                        return true;
                    }

                    // The column just past the grid on x, with y strictly between 0 and
                    // GridHeight.
                    if (Mathf.Approximately(currentIsoTile.x, pathfindingSettings.GridWidth) &&
                        currentIsoTile.y > 0 && currentIsoTile.y < pathfindingSettings.GridHeight)
                    {
                        corners[0] = new Vector2(pathfindingSettings.GridWidth, 0);
                        corners[1] = new Vector2(pathfindingSettings.GridWidth, pathfindingSettings.GridHeight);
                        return true;
                    }

                    // The column just before the grid on x, at x = -1.
                    if (Mathf.Approximately(currentIsoTile.x, -1) &&
                        currentIsoTile.y > 0 && currentIsoTile.y < pathfindingSettings.GridHeight)
                    {
                        corners[0] = new Vector2(0, 0);
                        corners[1] = new Vector2(0, pathfindingSettings.GridHeight);
                        return true;
                    }
                }
            }

            // corners stays as two zero vectors here, and the caller returns before reading them.
            return false;
        }
    }
}
