/*
 * Holds the scene's three iso worlds (main, walkable and ground) and sets depth ordering on the
 * first two when constructed. It parents new iso objects into the main or the walkable world
 * according to their walkability. Initialize and Tick do nothing.
 */
using IsoTools;
using UnityEngine;
using Zenject;

namespace Isometric
{

    public class IsoWorldManager : IInitializable, ITickable
    {
        /// <summary>
        /// The ground world is picked out by the "Ground" binding id, while the other two are
        /// resolved by type.
        /// </summary>
        public IsoWorldManager(IsoWorld isoWorld, IsoWorld isoWalkWorld, [Inject(Id="Ground")] IsoWorld isoGroundWorld)
        {
            World = isoWorld;
            IsoWalkWorld = isoWalkWorld;
            IsoGroundWorld = isoGroundWorld;

            isoWorld.startDepth = -75;

            isoWalkWorld.name = "IsoWalkableWorld";
            // The walkable world starts at depth -15 with steps of 0.1, while the main world
            // starts at -75.
            isoWalkWorld.stepDepth = 0.1f;
            isoWalkWorld.startDepth = -15;
        }

        public void Initialize()
        {
        }

        public void Tick()
        {
            
        }

        public IsoObject AddIsoObject(IsoObject isoOb, bool forceWalkable = false)
        {
            bool isWalkable = false;
            
            // forceWalkable overrides the object's own data. An object without BaseWorldObjectData
            // counts as not walkable and goes into the main world.
            if (forceWalkable)
            {
                isWalkable = true;
            }
            else
            {
                var worldObj = isoOb.GetComponent<WorldObject.BaseWorldObjectData>();
                if (worldObj != null)
                    isWalkable = worldObj.IsWalkable;
            }

            // worldPositionStays is false, so the object keeps its local position, rotation and
            // scale, now relative to the new world parent.
            isoOb.transform.SetParent(isWalkable ? IsoWalkWorld.transform : World.transform, false);
            return isoOb;
        }

        public IsoWorld World { get; }
        public IsoWorld IsoWalkWorld { get; }
        public IsoWorld IsoGroundWorld { get; }
    }
}
