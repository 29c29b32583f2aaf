/*
 * Applies the selection behaviour shared by edited objects. Select records the iso position, turns
 * off the IsoObject component and sets the transform's z to -90 after one fixed update. Deselect
 * turns IsoObject back on, resets sorting order for walkable objects and clears IsSelected. Cancel
 * destroys an object whose model was never confirmed, and Rotate applies the z change again while
 * the object is selected.
 */
using System.Collections;
using IsoTools;
using UnityEngine;
using WorldEditing.Models;
using WorldObject.Base;
using Zenject;

namespace WorldEditing.Interactions
{
    public class EditCommonInteraction : BaseWorldEditInteraction
    {
        private IsoObject isoObject;
        /// <summary>
        /// The iso position captured in Select, which Deselect compares with the model position.
        /// </summary>
        private Vector3 localTransformWhenSelected;
        private WEObjectModel objectModel;
        private WorldObjectModel worldObjectModel;

        [Inject]
        private void Construct(WEObjectModel objectModel, WorldObjectModel worldObjectModel, IsoObject isoObject)
        {
            this.objectModel = objectModel;
            this.worldObjectModel = worldObjectModel;
            this.isoObject = isoObject;
        }

        public override void Select()
        {
            // Without an injected model, nothing changes and IsSelected is left as it was.
            if (objectModel == null)
            {
                return;
            }

            localTransformWhenSelected = isoObject.position;
            isoObject.enabled = false;
            PlaceOnTop();

            objectModel.IsSelected = true;
        }

        public override void Deselect()
        {
            // For walkable objects, every child sprite is reset to sorting order 0 when the object
            // is deselected.
            if (gameObject.GetComponent<WorldObject.BaseWorldObjectData>().IsWalkable)
                foreach (var spriteRenderer in transform.GetComponentsInChildren<SpriteRenderer>())
                {
                    spriteRenderer.sortingOrder = 0;
                }

            isoObject.enabled = true;

            // Only x and y are compared. When both match, the stored vector, including its z, is
            // written back to the model, so a deselect without movement restores the position
            // captured in Select.
            if (Mathf.Approximately(localTransformWhenSelected.x, worldObjectModel.Position.x) &&
                Mathf.Approximately(localTransformWhenSelected.y, worldObjectModel.Position.y))
            {
                worldObjectModel.Position = localTransformWhenSelected;
            }

            objectModel.IsSelected = false;
        }

        public override void Cancel()
        {
            if (!objectModel.Confirmed)
            {
                // An object that was never confirmed is removed entirely when it is cancelled.
                Destroy(gameObject);
            }
        }

        public override void Rotate()
        {
            if (objectModel.IsSelected)
            {
                PlaceOnTop();
            }
        }

        private void PlaceOnTop()
        {
            StartCoroutine(PlaceOnTopCoroutine());
        }

        private IEnumerator PlaceOnTopCoroutine()
        {
            // The z change waits until after the next fixed update instead of running in the
            // current frame.
            yield return new WaitForFixedUpdate();

            // Later runs from Rotate set the same z again. Calling it again while the object is
            // selected gives the same result.
            Transform transform = this.transform;
            Vector3 localPosition = transform.localPosition;
            transform.localPosition = new Vector3(localPosition.x, localPosition.y, -90);
        }
    }
}
