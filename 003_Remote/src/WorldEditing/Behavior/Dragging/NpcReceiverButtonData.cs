/*
 * Holds where and how an NPC stands at a receiver spot, and keeps the attached iso model at that
 * position every frame, in the editor too.
 */
namespace WorldEditing.Behavior.Dragging
{
    using Isometric;
    using IsoOrientation = Isometric.IsoOrientation;
    using UnityEngine;

    [ExecuteInEditMode]
    public class NpcReceiverButtonData : MonoBehaviour
    {
        public Vector3 NpcIsoPosition;
        public IsoOrientation.IsoOrientationType Orientation;
        public IsoOrientation.IsoOrientationType CurrentObjectOrientation;
        public int AnimationId;
        public bool InvertRotations;

        public IsoTools.IsoObject model;

        public void Update()
        {
            // ExecuteInEditMode makes this run while editing, so changing NpcIsoPosition in the
            // inspector moves the model at once, and model must be assigned.
            model.position = NpcIsoPosition;
        }

        public void Start()
        {
        }
    }
}
