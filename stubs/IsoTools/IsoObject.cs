// IsoTools stand-in (replaces the IsoTools asset): an object's iso position and size, placing its transform in screen (world) space.
using UnityEngine;

namespace IsoTools
{
    public class IsoObject : MonoBehaviour
    {
        private Vector3 isoPosition;
        private Vector3 isoSize = Vector3.one;

        public Vector3 position
        {
            get => isoPosition;
            set
            {
                isoPosition = value;
                FixTransform();
            }
        }

        public float positionX
        {
            get => isoPosition.x;
            set => position = new Vector3(value, isoPosition.y, isoPosition.z);
        }

        public float positionY
        {
            get => isoPosition.y;
            set => position = new Vector3(isoPosition.x, value, isoPosition.z);
        }

        public float positionZ
        {
            get => isoPosition.z;
            set => position = new Vector3(isoPosition.x, isoPosition.y, value);
        }

        public Vector2 positionXY
        {
            get => new Vector2(isoPosition.x, isoPosition.y);
            set => position = new Vector3(value.x, value.y, isoPosition.z);
        }

        public float tilePositionX => Mathf.Floor(isoPosition.x);

        public float tilePositionY => Mathf.Floor(isoPosition.y);

        public Vector3 size
        {
            get => isoSize;
            set => isoSize = new Vector3(Mathf.Max(0f, value.x), Mathf.Max(0f, value.y), Mathf.Max(0f, value.z));
        }

        public float sizeX
        {
            get => isoSize.x;
            set => size = new Vector3(value, isoSize.y, isoSize.z);
        }

        public float sizeY
        {
            get => isoSize.y;
            set => size = new Vector3(isoSize.x, value, isoSize.z);
        }

        public Vector2 sizeXY
        {
            get => new Vector2(isoSize.x, isoSize.y);
            set => size = new Vector3(value.x, value.y, isoSize.z);
        }

        public void FixTransform()
        {
            var world = GetComponentInParent<IsoWorld>();
            var screen = world != null ? world.IsoToScreen(isoPosition) : IsoWorld.Project(isoPosition, 1f, 0.5f);
            transform.position = new Vector3(screen.x, screen.y, transform.position.z);
        }

        private void Start()
        {
            FixTransform();
        }
    }
}
