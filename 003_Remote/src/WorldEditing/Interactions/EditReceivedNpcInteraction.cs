/*
 * Lets a received NPC validate itself. It gives its own game object to a receiver-validation
 * command and its IsoObject to a drop-area command, then runs each. Confirming a position returns
 * false, rotation goes through the orientation controller only when receiver data is set, and a
 * helper derives an orientation from a parent orientation and the receiver data.
 */
using System.Collections;
using Isometric.IsoOrientation;
using Isometric.IsoOrientation.Interfaces;
using UnityEngine;
using WorldEditing.Behavior;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Commands;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditReceivedNpcInteraction : BaseWorldEditInteraction
    {
        private ValidateDropAreaCommand positionValidator;
        private NpcReceiverButtonData data;
        private ValidateNpcReceiverCommand validateNpcReceiver;

        [Inject]
        public void Construct(ValidateNpcReceiverCommand validateNpcReceiver, ValidateDropAreaCommand positionValidator)
        {
            this.validateNpcReceiver = validateNpcReceiver;
            this.positionValidator = positionValidator;
        }

        public override bool TryConfirmPosition()
        {
            // Different behavior, "confirming" is automatic
            return false;
        }

        public IEnumerator PlaceNpcInObject(NpcButtonReceiver npcReceiver)
        {
            yield return new WaitForFixedUpdate(); //Waits one coroutine cycle
        }

        private void ChangeOrientationBasedOnParent(IsoOrientationType parentOrientation, NpcReceiverButtonData data)
        {
            // Counts forward steps from the parent orientation to the object's current one,
            // wrapping after 3. From parent 3 to current 1 the steps are 3 to 0 to 1, giving a
            // distance of 2. The current orientation must lie within 0 to 3, or the loop never
            // ends.
            int distance = 0;
            int countingIndex = (int)parentOrientation;

            //We count until we reach current object orientation
            while (countingIndex != (int)data.CurrentObjectOrientation)
            {
                distance++;
                countingIndex++;
                if (countingIndex == 4)
                {
                    countingIndex = 0;
                }
            }

            // The sum is reduced modulo 4, then 1 and 3 are swapped to reverse the direction,
            // while 0 and 2 stay. A distance of 2 with Orientation 3 gives 5 % 4 = 1, which
            // becomes 3.
            int finalValue = ((distance + (int)data.Orientation)) % 4;

            if (finalValue == 1)
            {
                finalValue = 3;
            }
            else if (finalValue == 3)
            {
                finalValue = 1;
            }
            GetComponent<IIsoOrientationController>().CurrentOrientation = (IsoOrientationType)finalValue; //Set actual orientation
        }

        public bool ValidateNpcInteraction()
        {
            // The command reads this object from its property, so the property must be set before
            // Execute.
            validateNpcReceiver.NpcGameObject = gameObject;
            return validateNpcReceiver.Execute();
        }

        public bool ValidatePosition()
        {
            positionValidator.SourceIsoObjectInstance = gameObject.GetComponent<IsoTools.IsoObject>();
            return positionValidator.Execute();
        }

        public override void Rotate()
        {
            // Without receiver data, rotation does nothing.
            if (data != null)
            {
                GetComponent<IIsoOrientationController>().Rotate(data.InvertRotations);
            }
        }
    }
}
