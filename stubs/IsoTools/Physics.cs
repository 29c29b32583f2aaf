// IsoTools stand-in (replaces the IsoTools asset): iso colliders and rigidbodies hold their settings; a rigidbody moves by its velocity; a ray hits the iso boxes it crosses, no other physics (no collisions).
using System.Linq;
using UnityEngine;

namespace IsoTools.Physics
{
    public abstract class IsoCollider : MonoBehaviour
    {
        public bool isTrigger;
    }

    public class IsoBoxCollider : IsoCollider
    {
        public Vector3 size = Vector3.one;
        public Vector3 offset;

        // the box is centred on the iso object's position plus the offset
        internal bool Crosses(Ray ray)
        {
            var c = GetComponent<IsoObject>().position + offset;
            float[] centre = { c.x, c.y, c.z }, extent = { size.x, size.y, size.z }, origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (var i = 0; i < 3; i++)
            {
                float lo = centre[i] - extent[i] / 2 - 1e-4f, hi = centre[i] + extent[i] / 2 + 1e-4f, o = origin[i], d = direction[i];
                if (Mathf.Approximately(d, 0f))
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float a = (lo - o) / d, b = (hi - o) / d;
                enter = Mathf.Max(enter, Mathf.Min(a, b));
                exit = Mathf.Min(exit, Mathf.Max(a, b));
            }
            return enter <= exit && exit >= 0;
        }
    }

    public class IsoRigidbody : MonoBehaviour
    {
        public Vector3 velocity;
        /// <summary>
        /// useGravity is only stored: nothing here pulls the body down, whereas the IsoTools
        /// rigidbody, backed by a Unity Rigidbody, falls under gravity while this is set and it is
        /// not kinematic.
        /// </summary>
        public bool useGravity = true;
        public bool isKinematic;

        private void FixedUpdate()
        {
            if (!isKinematic && velocity != Vector3.zero && GetComponent<IsoObject>() is IsoObject iso)
            {
                iso.position += velocity * Time.deltaTime;
            }
        }
    }

    public struct IsoRaycastHit
    {
        public IsoCollider collider;
    }

    public static class IsoPhysics
    {
        public static int RaycastNonAlloc(Ray ray, IsoRaycastHit[] results)
        {
            var n = 0;
            foreach (var c in Object.FindObjectsOfType<IsoBoxCollider>().Where(c => c.enabled && c.Crosses(ray)).Take(results.Length))
            {
                results[n++] = new IsoRaycastHit { collider = c };
            }
            return n;
        }
    }
}
