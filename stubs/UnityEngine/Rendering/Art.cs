// Engine stand-in (replaces Unity's UnityEngine): blank art assets (Sprite, Texture2D, Material, Shader); nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGBgAAAABQABpfZFQAAAAABJRU5ErkJggg==");

        public Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        /// <summary>
        /// Returns a copy of one fixed image whatever the texture's size or format, where Unity
        /// encodes the texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG() => (byte[])BlankPng.Clone();
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D(1, 1);
        public Rect rect { get; private set; } = new Rect(0f, 0f, 1f, 1f);
        public Vector2 pivot { get; private set; } = new Vector2(0.5f, 0.5f);
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Never returns null, unlike Unity, which gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source?.shader;
            color = source?.color ?? Color.white;
        }

        private Material()
        {
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; }
        public void SetFloat(string name, float value)
        {
        }

        /// <summary>
        /// Does nothing, so setting "_Color" here leaves color unchanged, unlike Unity.
        /// </summary>
        public void SetColor(string name, Color value)
        {
        }
    }

    public sealed class MaterialPropertyBlock
    {
        public void SetFloat(string name, float value)
        {
        }

        public void SetColor(string name, Color value)
        {
        }
    }
}
