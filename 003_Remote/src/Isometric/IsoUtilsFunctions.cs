/*
 * Lists the GameObjects under an iso tile. It casts a ray from the iso camera through the tile's
 * centre and collects the owners of the colliders it reports, in hit order.
 */
using System.Collections.Generic;
using IsoTools;
using IsoTools.Physics;
using UnityEngine;

namespace Isometric
{
    public static class IsoUtilsFunctions
    {
        public static List<GameObject> GetObjectsAtPosition(Vector2 position, IsoWorld isoWorld)
        {
            // The non-allocating raycast drops any hits beyond this many.
            const int MAX_COLLIDER_COUNT = 16;

            List<GameObject> collidedObjs = new List<GameObject>();
            IsoRaycastHit[] hits = new IsoRaycastHit[MAX_COLLIDER_COUNT];
            // Adding 0.5 on each axis aims at the tile centre: tile (3, 4) becomes (3.5, 4.5, 0).
            var isoPlanePosition = new Vector3(position.x + 0.5f, position.y + 0.5f);
            int hitCount = IsoPhysics.RaycastNonAlloc(isoWorld.RayFromIsoCameraToIsoPoint(isoPlanePosition), hits);
            for (int i = 0; i < hitCount; i++)
            {
                // Each hit collider adds one entry, so an object with two hit colliders appears
                // twice.
                collidedObjs.Add(hits[i].collider.gameObject);
            }
        
            return collidedObjs;
        }
    }
}
