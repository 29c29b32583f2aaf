/*
 * Binds a world-object model to its scene IsoObject. The constructor sizes an optional collider to
 * the footprint, configures an optional rigidbody and subscribes to PositionChanged. It then sets
 * the first position, either from the scene into the model or from the model into the scene. From
 * then on, each model position change is pushed straight onto the IsoObject, and Dispose must be
 * called to remove the subscription.
 */
using System;
using IsoTools;
using IsoTools.Physics;
using UnityEngine;
using Utils.Timer;
using WorldObject.DecorationObject;
using WorldObject.Base;
using WorldObject.NPCObject;
using WorldObject.Player;
using Zenject;

namespace WorldObject
{
    public class IsoObjectAdapter : IDisposable
    {
        private readonly IsoObject isoObject;

        private readonly WorldObjectModel model;

        private bool isPositionSetByModel;

        public IsoObjectAdapter(
            WorldObjectModel model,
            IsoObject isoObject,
            ITimer timer,
            [Inject(Id = "IsPlayMode")] bool isPlayMode,
            IsoBoxCollider isoBoxCollider = null,
            BaseWorldObjectData objectData = null,
            IsoRigidbody rigidbody = null)
        {
            this.model = model;
            this.isoObject = isoObject;
            if (isoBoxCollider)
            {
                // The collider is 2 high in play mode and flat otherwise.
                var heightValue = isPlayMode ? 2 : 0;
                isoBoxCollider.offset = new Vector3(isoObject.sizeX / 2, isoObject.sizeY / 2);
                isoBoxCollider.size = new Vector3(isoObject.sizeX, isoObject.sizeY, heightValue);
                if (this.model is PlayerCharacterModel)
                {
                    // The player's box is 0.1 smaller on x and y, with the offset moved back by
                    // half that, 0.05.
                    isoBoxCollider.size -= new Vector3(0.1f, 0.1f, 0);
                    isoBoxCollider.offset -= new Vector3(0.05f, 0.05f, 0);
                }

                // Walkable objects get a trigger collider.
                if (objectData != null) isoBoxCollider.isTrigger = objectData.IsWalkable;
            }

            if (rigidbody)
            {
                rigidbody.useGravity = false;
                // Only the player's body is driven by physics; all others are kinematic.
                rigidbody.isKinematic = !(this.model is PlayerCharacterModel);
            }

            this.model.PositionChanged += this.OnPositionChanged;

            // (-1,-1,-1) marks a model with no position yet, so it takes the IsoObject's scene
            // position.
            if (this.model.Position == new Vector3(-1f, -1f, -1f))
            {
                this.model.Position = isoObject.position;
            }
            else
            {
                // For decorations and NPCs the model position is applied after the next fixed
                // update. It is skipped if PositionChanged has already moved the object by then.
                if (this.model is DecorationObjectModel || this.model is NPCObjectModel)
                    timer.WaitForFixedUpdate().Then(() =>
                    {
                        if (this.isPositionSetByModel) return;
                        isoObject.position = this.model.Position;
                    });
                else
                    isoObject.position = this.model.Position;
            }
        }

        public void Dispose()
        {
            this.model.PositionChanged -= this.OnPositionChanged;
        }

        private void OnPositionChanged(object sender, Vector3 e)
        {
            this.isPositionSetByModel = true;
            this.isoObject.position = e;
        }
    }
}
