/*
 * Owns the base marker shown under a dragged object, attaching it as a child of the object and
 * letting callers show or hide it.
 */
namespace WorldEditing.Behavior.Dragging
{
    using Components;
    using UnityEngine;

    public class IsoBaseController
    {
        IsoObjectBase isoBase;

        public IsoBaseController(GameObject gameObject, IsoObjectBase isoBase)
        {
            this.isoBase = isoBase;

            var trans = this.isoBase.transform;
            // Setting the parent keeps the world position, so the next line then places the marker
            // at local (0, 0, 1).
            trans.parent = gameObject.transform;
            trans.localPosition = Vector3.forward;
        }

        public bool BaseEnabled
        {
            // activeSelf reads the marker's own flag, even when a parent object is inactive.
            get => isoBase.gameObject.activeSelf;
            set => isoBase.gameObject.SetActive(value);
        }
    }
}
