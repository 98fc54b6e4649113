// Stand-in for the Unity engine's rendering (Unity is not rebuilt, and nothing is drawn): a camera
// fills its target with its background colour and hands the frame to OnRenderImage; textures hold
// pixels, Blit copies them, and Texture2D encodes them through System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGB24 = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture : Object
    {
        internal Color[] m_pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        /// <summary>
        /// Always IntPtr.Zero here, unlike Unity, which gives the graphics API's texture handle.
        /// </summary>
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }
        /// <summary>
        /// Create does nothing here, and both constructors ignore depth and format.
        /// </summary>
        public bool Create() { return true; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

        /// <summary>Copies the rect of RenderTexture.active to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var src = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    // A null RenderTexture.active copies nothing here, where Unity would read from
                    // the screen; pixels outside either texture are skipped.
                    if (src != null && sx < src.width && sy < src.height && destX + x < width && destY + y < height)
                        m_pixels[(destY + y) * width + destX + x] = src.m_pixels[sy * src.width + sx];
                }
        }

        public void Apply() { }

        public Color GetPixel(int x, int y) { return m_pixels[y * width + x]; }

        public byte[] EncodeToJPG() { return encode(ImageFormat.Jpeg); }

        public byte[] EncodeToPNG() { return encode(ImageFormat.Png); }

        byte[] encode(ImageFormat format)
        {
            using (var bmp = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var c = m_pixels[y * width + x];
                        // Textures count rows from the bottom, images from the top.
                        bmp.SetPixel(x, height - 1 - y, System.Drawing.Color.FromArgb(byte_of(c.a), byte_of(c.r), byte_of(c.g), byte_of(c.b)));
                    }
                bmp.Save(stream, format);
                return stream.ToArray();
            }
        }

        static int byte_of(float f) { return (int)Math.Round(Mathf.Clamp01(f) * 255); }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public Shader shader { get; private set; }
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string name, float value) { m_values[name] = value; }
        public float GetFloat(string name) { object v; return m_values.TryGetValue(name, out v) ? (float)v : 0; }
        public void SetColor(string name, Color value) { m_values[name] = value; }
        public Color GetColor(string name) { object v; return m_values.TryGetValue(name, out v) ? (Color)v : new Color(1, 1, 1); }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);

        /// <summary>
        /// Fills the frame with the background colour, then hands it to OnRenderImage of each
        /// component of the camera's object that has one, in turn, the last writing the target.
        /// </summary>
        public void Render()
        {
            var effects = gameObject.m_components.FindAll(c => c is MonoBehaviour && Engine.Method(c.GetType(), "OnRenderImage") != null);
            var frame = targetTexture != null ? new RenderTexture(targetTexture.width, targetTexture.height, 0) : new RenderTexture(1, 1, 0);
            for (int i = 0; i < frame.m_pixels.Length; i++)
                frame.m_pixels[i] = backgroundColor;
            foreach (var effect in effects)
            {
                var next = new RenderTexture(frame.width, frame.height, 0);
                Engine.Send(effect, "OnRenderImage", frame, next);
                frame = next;
            }
            if (targetTexture != null)
                Graphics.Blit(frame, targetTexture);
        }
    }

    public static class Graphics
    {
        /// <summary>Copies source to dest; the material's shader is not run here.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null)
        {
            // Textures of different sizes are left uncopied here, where Unity would scale the
            // source to fit dest.
            if (dest != null && source.m_pixels.Length == dest.m_pixels.Length)
                Array.Copy(source.m_pixels, dest.m_pixels, dest.m_pixels.Length);
        }

        // Nothing is drawn here.
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    // Nothing is drawn here.
    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
    }

    public class Renderer : Component
    {
        Material m_material;
        public Material material { get { return m_material ?? (m_material = new Material(null)); } set { m_material = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Only two positions are held, so an index above 1 throws, while Unity's line holds as
        /// many as its positionCount.
        /// </summary>
        readonly Vector3[] m_positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }
}

namespace UnityEngine.Rendering
{
    // Nothing of this namespace is used; the project's files import it.
    public enum ShadowCastingMode { Off, On }
}
