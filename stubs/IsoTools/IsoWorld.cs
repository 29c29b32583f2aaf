// IsoTools stand-in (replaces the IsoTools asset): the isometric world, converting between iso and screen (world) space.
using UnityEngine;

namespace IsoTools
{
    public class IsoWorld : MonoBehaviour
    {
        public float tileSize = 1f;
        public float tileRatio = 0.5f;
        /// <summary>
        /// startDepth and stepDepth are never read here, so no depth sorting happens and each
        /// object keeps its own transform z; IsoTools sorts iso objects and sets each one's depth
        /// from these two values.
        /// </summary>
        public float startDepth = 1f;
        public float stepDepth = 0.1f;

        internal static Vector2 Project(Vector3 iso, float tileSize, float tileRatio)
        {
            var tileHeight = tileSize * tileRatio;
            return new Vector2((iso.x - iso.y) * tileSize * 0.5f, (iso.x + iso.y) * tileHeight * 0.5f + iso.z * tileHeight);
        }

        public Vector2 IsoToScreen(Vector3 iso)
        {
            return Project(iso, tileSize, tileRatio);
        }

        public Vector3 ScreenToIso(Vector2 screen)
        {
            return ScreenToIso(screen, 0f);
        }

        public Vector3 ScreenToIso(Vector2 screen, float isoZ)
        {
            var tileHeight = tileSize * tileRatio;
            var difference = screen.x / (tileSize * 0.5f);
            var sum = (screen.y - isoZ * tileHeight) / (tileHeight * 0.5f);
            return new Vector3((sum + difference) * 0.5f, (sum - difference) * 0.5f, isoZ);
        }

        public Vector3 MouseIsoPosition()
        {
            var camera = Camera.main;
            var mouse = camera != null ? (Vector2)camera.ScreenToWorldPoint(Input.mousePosition) : (Vector2)Input.mousePosition;
            return ScreenToIso(mouse);
        }

        public Vector3 MouseIsoTilePosition()
        {
            var position = MouseIsoPosition();
            return new Vector3(Mathf.Floor(position.x), Mathf.Floor(position.y), Mathf.Floor(position.z));
        }

        public Ray RayFromIsoCameraToIsoPoint(Vector3 isoPoint)
        {
            var direction = new Vector3(1f, 1f, -1f).normalized;
            return new Ray(isoPoint - direction * 100f, direction);
        }
    }
}
