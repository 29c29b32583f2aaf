/*
 * Forwards each EndDrag call, marked as used implicitly, to EndDragEvent subscribers with this
 * component as sender and empty arguments.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using Utils;

namespace WorldObject.NPCObject
{
    public class NPCAnimationEventHandler : MonoBehaviour
    {
        public event EventHandler EndDragEvent;

        [UsedImplicitly]
        public void EndDrag() => EndDragEvent?.Invoke(this, EventArgs.Empty); 
    }
}
