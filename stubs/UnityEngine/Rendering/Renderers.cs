// Engine stand-in (replaces Unity's UnityEngine): renderers and sorting hold their settings; rendering does nothing.
namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask
    }

    public abstract class Renderer : Component
    {
        private Material mat;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get; set; }

        public Material material
        {
            // Copies sharedMaterial on first read but leaves sharedMaterial unchanged, whereas
            // Unity puts the new instance on the renderer so sharedMaterial returns it afterwards.
            get => mat ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
            set => mat = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
        }

        /// <summary>
        /// Leaves dest untouched, unlike Unity, which fills it with the renderer's stored
        /// properties.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }

        public override Bounds bounds
        {
            get
            {
                var s = sprite != null ? sprite.bounds.size : Vector3.zero;
                return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
