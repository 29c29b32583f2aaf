/*
 * Checks whether an isometric object can be dropped at its position or at a projected one. Every
 * grid cell under its footprint must lie on ground, and no other world object with the same
 * walkability may sit there. Conflicting objects are collected in ConflictObList for the caller.
 */
using Isometric;
using IsoTools;
using UnityEngine;
using System.Collections.Generic;
using WorldObject;

namespace WorldEditing.Commands
{
    public class ValidateDropAreaCommand
    {
        private readonly IsoWorldManager isoWorldManager;

        /// <summary>
        /// Becomes true the first time ProjectionPosition is set; after that Execute uses the
        /// projected position.
        /// </summary>
        private bool isProjected;
        /// <summary>
        /// Counts ground hits over all footprint cells, reset at the start of each Execute.
        /// </summary>
        private int onGround;
        private Vector3 projectionPosition;

        public ValidateDropAreaCommand(IsoWorldManager isoWorldManager)
        {
            this.isoWorldManager = isoWorldManager;
        }

        public IsoObject SourceIsoObjectInstance { get; set; }

        /// <summary>
        /// Filled by Execute with each blocking object once; cleared at the start of every run.
        /// </summary>
        public List<GameObject> ConflictObList { get; } = new List<GameObject>();

        public Vector3 ProjectionPosition
        {
            get { return projectionPosition; }
            set { isProjected = true; projectionPosition = value; }
        }

        public bool Execute()
        {

            if (SourceIsoObjectInstance == null)
            {
                return false;
            }

            // The projected position is used once ProjectionPosition has been set, so a drop can
            // be tested before the object moves there.
            Vector3 position = isProjected ? projectionPosition : SourceIsoObjectInstance.position;

            ConflictObList.Clear();
            onGround = 0;
            // Only objects with the same walkability as the source count as conflicts, so a
            // walkable and a non-walkable object may share cells.
            bool isWalkable = SourceIsoObjectInstance.gameObject.GetComponent<BaseWorldObjectData>().IsWalkable;
            Vector2 size = (Vector2) SourceIsoObjectInstance.size;
            // Goes over each cell of the footprint, offset from the base position by hor along x
            // and ver along y.
            for (int hor = 0; hor < size.x; hor++)
            {
                for (int ver = 0; ver < size.y; ver++)
                {
                    List<GameObject> obs = IsoUtilsFunctions.GetObjectsAtPosition(
                        new Vector2(position.x + hor,
                            position.y + ver), isoWorldManager.IsoGroundWorld);
                    if (obs != null)
                    {
                        foreach (GameObject ob in obs)
                        {
                            // The source object itself is skipped, so it never conflicts with its
                            // own current place.
                            if (ob.GetInstanceID() !=
                                SourceIsoObjectInstance.gameObject.GetInstanceID())
                            {
                                if (ob.CompareTag("Ground"))
                                {
                                    onGround++;
                                }
                                else
                                {
                                    // Objects that are neither ground nor world objects are
                                    // ignored.
                                    var worldObject = ob.GetComponent<BaseWorldObjectData>();
                                    if (worldObject == null)
                                    {
                                        continue;
                                    }

                                    if (!ConflictObList.Contains(ob) && worldObject.IsWalkable == isWalkable)
                                    {
                                        ConflictObList.Add(ob);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Valid only with no conflicts and at least one ground hit per footprint cell; a 2×3
            // object needs 6 or more.
            return ConflictObList.Count <= 0 && onGround >= size.x*size.y;
        }
    }
}
