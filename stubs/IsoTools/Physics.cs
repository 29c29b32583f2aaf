// IsoTools stand-in (replaces the IsoTools asset): iso colliders and rigidbodies hold their settings; a rigidbody moves by its velocity, no other physics (no collisions).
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
    }

    public class IsoRigidbody : MonoBehaviour
    {
        public Vector3 velocity;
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
            return 0;
        }
    }
}
