/*
 * Contract for checking whether a placement is valid and listing the objects it conflicts with.
 */
using System.Collections.Generic;
using WorldObject;

namespace WorldEditing.Behavior.Dragging
{
    public interface IPositionValidator
    {
        IList<IIsoBaseObject> ConflictList { get; }

        bool IsValidPosition();
    }
}
