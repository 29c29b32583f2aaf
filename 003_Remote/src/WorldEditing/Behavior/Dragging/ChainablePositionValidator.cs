/*
 * Checks an IsoObject's placement by running CheckIfSameTypeAtPosCommand on each tile of its
 * footprint, from its position across sizeX by sizeY tiles. It fails at the first tile where the
 * command returns false. Zenject injects the dependencies through Construct, which must run before
 * IsValidPosition.
 */
using System.Collections.Generic;
using IsoTools;
using UnityEngine;
using WorldEditing.Commands;
using WorldObject;
using Zenject;

namespace WorldEditing.Behavior.Dragging
{
    public class ChainablePositionValidator : MonoBehaviour, IPositionValidator
    {
        private IsoObject isoObject;
        private CheckIfSameTypeAtPosCommand sameTypeAtPosCommand;

        [Inject]
        public void Construct(CheckIfSameTypeAtPosCommand sameTypeAtPosCommand, IsoObject isoObject)
        {
            this.sameTypeAtPosCommand = sameTypeAtPosCommand;
            this.isoObject = isoObject;
        }

        /// <summary>
        /// Each read returns a new empty list, so this validator never reports conflicts.
        /// </summary>
        public IList<IIsoBaseObject> ConflictList => new List<IIsoBaseObject>();

        public bool IsValidPosition()
        {
            for (var dx = 0; dx < isoObject.sizeX; ++dx)
            {
                for (var dy = 0; dy < isoObject.sizeY; ++dy)
                {
                    // Example: position (3, 5) with size 2 by 1 checks tiles (3, 5) and (4, 5).
                    var tile = new Vector2(isoObject.position.x + dx, isoObject.position.y + dy);
                    if (!sameTypeAtPosCommand.Execute(tile, isoObject))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
