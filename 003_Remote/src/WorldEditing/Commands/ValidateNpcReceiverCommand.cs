/*
 * Finds the NPC receiver button just above an NPC that is free or already holds this NPC, and
 * exposes it through ButtonReceiver when one is found.
 */
using System;
using UnityEngine;
using WorldEditing.Behavior;
using WorldEditing.Behavior.Dragging;
using WorldObject;

namespace WorldEditing.Commands
{
    public class ValidateNpcReceiverCommand
    {
        /// <summary>
        /// Set only when Execute finds a matching receiver.
        /// </summary>
        private NpcButtonReceiver buttonReceiver;
        private GameObject npcGameObject;

        public NpcButtonReceiver ButtonReceiver
        {
            get { return buttonReceiver; }
        }

        public GameObject NpcGameObject
        {
            get { return npcGameObject; }
            set { npcGameObject = value; }
        }

        public bool Execute()
        {
            if (NpcGameObject == null) return false;

            // Check the NPC on the area above
            Vector2 overHeadPoint = new Vector2(npcGameObject.transform.position.x,
                npcGameObject.transform.position.y + 1f);
            // At most 10 colliders at the point are read; any others are not looked at.
            Collider2D[] colliderArray = new Collider2D[10];
            int colliderNumber = Physics2D.OverlapPointNonAlloc(overHeadPoint, colliderArray);

            for (int i = 0; i < colliderNumber; ++i)
            {
                // Only colliders whose object has receiver button data are checked further.
                if (colliderArray[i].transform.gameObject.GetComponent<NpcReceiverButtonData>() != null)
                {
                    // A receiver is accepted when it holds no NPC, which is an empty Guid, or
                    // already holds this NPC's instance ID.
                    if (colliderArray[i].transform.gameObject.GetComponent<NpcButtonReceiver>().SelectedNPC ==
                        Guid.Empty ||
                        colliderArray[i].transform.gameObject.GetComponent<NpcButtonReceiver>().SelectedNPC ==
                        npcGameObject.GetComponent<IsoMetadata>().InstanceID)
                    {
                        // The first receiver that matches is kept and the search stops.
                        buttonReceiver = colliderArray[i].transform.gameObject.GetComponent<NpcButtonReceiver>();
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
