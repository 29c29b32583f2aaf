/*
 * Defines the hooks that a world-edit interaction component can answer. Each hook is an empty
 * virtual, so a subclass overrides only the events it needs.
 */
using UnityEngine;

namespace WorldEditing.Interactions
{
    public abstract class BaseWorldEditInteraction : MonoBehaviour
    {
        public virtual void Select() {}
        public virtual void Deselect() {}
        public virtual void ObjectHasFocus() {}
        public virtual void StartCloseDrag() {}
        public virtual void StopCloseDrag() {}
        public virtual void Cancel() {}
        public virtual void Trash() {}
        public virtual void MarkPlaceable() {}
        public virtual void MarkUnplaceable() {}
        /// <summary>
        /// Unless it is overridden, a position is never confirmed through this hook.
        /// </summary>
        public virtual bool TryConfirmPosition() {return false;}
        public virtual void UserPlacesObjectFirstTime() { }
        public virtual void PlacedByUser() {}
        public virtual void Rotate() {}
        public virtual void Duplicate() {}
        public virtual void BulldozeStart() {}
        public virtual void BulldozeStop() {}
    }
}
