using System.Collections.Generic;
using WorldObject;

namespace WorldEditing.Behavior.Dragging
{
    //Passages don't have validation for placing them.
    //Logic for exterior passage is in ExteriorPositionValidator since it's conflicting with other objects.
    public class PassagePositionValidator : IPositionValidator
    {
        /// <summary>
        /// Passages can always be placed and never receive NPCs.
        /// </summary>
        public bool IsValidPosition()
        {
            return true;
        }

        public bool IsValidNpcReceiver()
        {
            return false;
        }

        public IList<IIsoBaseObject> ConflictList => new List<IIsoBaseObject>();
    }
}
