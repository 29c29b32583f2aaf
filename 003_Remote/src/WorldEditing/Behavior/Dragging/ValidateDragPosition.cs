/*
 * Runs a position check during a drag and updates what the user sees. The dragged object is marked
 * placeable or unplaceable, its own base is hidden or shown, and bases are shown on conflicting
 * objects and hidden again once they stop conflicting. The set of conflicts from the previous
 * check is kept so that only stale bases are turned off.
 */
using System.Collections.Generic;
using System.Linq;
using WorldObject;

namespace WorldEditing.Behavior.Dragging
{
    public class ValidateDragPosition
    {
        readonly IsoBaseController isoBaseController;
        readonly ObjectController objectController;
        readonly IPositionValidator positionValidator;

        /// <summary>
        /// The conflicts found by the previous CheckPos, used to find which bases to hide next
        /// time.
        /// </summary>
        IList<IIsoBaseObject> previousConflictingGameObjects = new List<IIsoBaseObject>();

        public ValidateDragPosition(IsoBaseController isoBaseController, ObjectController objectController,
            IPositionValidator positionValidator)
        {
            this.isoBaseController = isoBaseController;
            this.objectController = objectController;
            this.positionValidator = positionValidator;
        }

        static void AddBasesOnConflicting(IEnumerable<IIsoBaseObject> conflictingGameObjects)
        {
            foreach (var gameObjectBase in conflictingGameObjects)
            {
                gameObjectBase.BaseEnabled = true;
            }
        }

        void RemoveUnusedBases(IEnumerable<IIsoBaseObject> newConflictingGameObjects)
        {
            // Except uses default equality, so an object still conflicting keeps its base on.
            var toRemove = previousConflictingGameObjects.Except(newConflictingGameObjects).ToList();

            foreach (var gameObjectBase in toRemove)
            {
                gameObjectBase.BaseEnabled = false;
            }

            // Copied so that later changes to the validator's list cannot change this record.
            previousConflictingGameObjects = new List<IIsoBaseObject>(newConflictingGameObjects);
        }

        public void CheckPos()
        {
            // Validation runs first because PositionValidator fills its conflict list during this
            // call.
            var isPositionValid = positionValidator.IsValidPosition();
            // Read once, because ConflictList may build a new list on each access.
            var currentConflictList = positionValidator.ConflictList;
            RemoveUnusedBases(currentConflictList);

            if (isPositionValid)
            {
                objectController.MarkPlaceable();
                HideBase();
            }
            else
            {
                // Conflicting objects show their bases and the dragged object shows its own base,
                // so the user sees what blocks the drop.
                AddBasesOnConflicting(currentConflictList);
                objectController.MarkUnplaceable();
                ShowBase();
            }
        }

        private void HideBase()
        {
            isoBaseController.BaseEnabled = false;
        }

        private void ShowBase()
        {
            isoBaseController.BaseEnabled = true;
        }
    }
}
