// Engine stand-in (replaces Unity's UnityEngine): Camera (an orthographic camera maps the screen onto the world round its position), Canvas, CanvasGroup; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        private static Camera cached;

        public static Camera main
        {
            get
            {
                if (cached != null && cached.isActiveAndEnabled && cached.CompareTag("MainCamera") && cached.gameObject.IsLive)
                {
                    return cached;
                }
                // Unlike Unity, where main is null when no enabled camera is tagged MainCamera,
                // this stub then creates a placeholder camera object.
                cached = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
                if (cached == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera", placeholder = true };
                    cached = go.AddComponent<Camera>();
                }
                return cached;
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position
            + new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3((position.x - transform.position.x) / UnitsPerPixel + Screen.width / 2f,
            (position.y - transform.position.y) / UnitsPerPixel + Screen.height / 2f, position.z - transform.position.z);
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores cam and the rectangle's plane and always returns true, unlike Unity, which
            // projects through the camera and can return false.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local);
            return rect.rect.Contains(local);
        }
    }

    public struct Plane
    {
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => new Plane[6];

        /// <summary>
        /// Always true, so every bounds passes the frustum test here, unlike Unity, which tests the
        /// planes.
        /// </summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => true;
    }
}
