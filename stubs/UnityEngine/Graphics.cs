// Stand-in for the engine's textures, materials, renderers, meshes, sprites and screenshots (real pixels, no renderer); not the engine itself.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8,
        ARGB32,
        RGB24,
        RGBA32
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }

    public class Texture2D : Texture
    {
        internal TextureFormat m_Format;
        internal bool m_MipChain;
        internal int m_ApplyCount;
        // Row 0 is the bottom row, as in the engine.
        internal Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Format = format;
            m_MipChain = mipChain;
            SetSize(width, height);
        }

        void SetSize(int w, int h)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            m_Pixels = new Color32[m_Width * m_Height];
        }

        /// <summary>
        /// Coordinates outside the texture are always clamped to the nearest edge pixel in this
        /// stub, whatever the wrap mode, unlike Unity, whose GetPixel clamps or repeats them by the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0)
            {
                return Color.clear;
            }
            x = Math.Clamp(x, 0, m_Width - 1);
            y = Math.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public Color[] GetPixels()
        {
            Color[] result = new Color[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_Pixels.Clone();
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return;
            }
            m_Pixels[y * m_Width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length)
            {
                Debug.LogError("Texture2D.SetPixels: size of data to be filled was larger than the size of data available.");
                return;
            }
            for (int i = 0; i < colors.Length; i++)
            {
                m_Pixels[i] = colors[i];
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length)
            {
                Debug.LogError("Texture2D.SetPixels32: size of data to be filled was larger than the size of data available.");
                return;
            }
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        // Pixels are live already; the count lets a host see the upload was asked for.
        public void Apply()
        {
            m_ApplyCount++;
        }

        public bool Resize(int width, int height)
        {
            if (width < 0 || height < 0)
            {
                Debug.LogError("Texture2D.Resize: invalid size " + width + "x" + height);
                return false;
            }
            SetSize(width, height);
            return true;
        }

        /// <summary>
        /// Only PNG data decodes here, through BigGustave, so JPG bytes give false in this stub,
        /// unlike Unity, whose LoadImage reads PNG and JPG alike.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            Png png;
            try
            {
                png = Png.Open(data);
            }
            catch (Exception)
            {
                return false;
            }
            int w = png.Width, h = png.Height;
            Color32[] pixels = new Color32[w * h];
            try
            {
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        Pixel p = png.GetPixel(x, y);
                        pixels[(h - 1 - y) * w + x] = new Color32(p.R, p.G, p.B, p.A);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = pixels;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return null;
            }
            PngBuilder builder = PngBuilder.Create(m_Width, m_Height, true);
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, m_Height - 1 - y);
                }
            }
            return builder.Save();
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        static Shader()
        {
            Engine.ResetHooks += () => s_Found.Clear();
        }

        /// <summary>
        /// An unknown name never yields null here: each new name gets a fresh Shader that is cached
        /// and returned on later calls, unlike Unity, whose Shader.Find returns null when no shader
        /// has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            name = name ?? string.Empty;
            Shader shader;
            if (!s_Found.TryGetValue(name, out shader) || IsNull(shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Found[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (ReferenceEquals(source, null))
            {
                return;
            }
            name = source.name;
            shader = source.shader;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>
        /// Only names already set through a Set method count here, so a new material reports false
        /// for every property, unlike Unity, where HasProperty asks whether the material's shader
        /// declares the property.
        /// </summary>
        public bool HasProperty(string name)
        {
            return name != null && (m_Textures.ContainsKey(name) || m_Offsets.ContainsKey(name)
                || m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name));
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero;
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float f;
            return m_Floats.TryGetValue(name, out f) ? f : 0f;
        }
    }

    public class Renderer : Component
    {
        internal Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        // No per-renderer instancing here: material and sharedMaterial are the same slot.
        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        // A new array each call, as the engine's; change it and assign it back.
        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }

        void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            m_Materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> m_BlendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }

        public void SetBlendShapeWeight(int index, float value)
        {
            m_BlendShapeWeights[index] = value;
        }

        public float GetBlendShapeWeight(int index)
        {
            float w;
            return m_BlendShapeWeights.TryGetValue(index, out w) ? w : 0f;
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];

        // Copies in and out, as the engine's arrays are.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        // With no mesh assigned, mesh makes and assigns an empty one, as the engine's does.
        public Mesh mesh
        {
            get
            {
                if (IsNull(m_Mesh))
                {
                    m_Mesh = new Mesh();
                }
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        // In pixels from the rect's bottom-left corner, as the engine reports it.
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (IsNull(texture))
            {
                Debug.LogError("Sprite.Create: the texture is null.");
                return null;
            }
            if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the texture.");
                return null;
            }
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return sprite;
        }
    }

    public static class ScreenCapture
    {
        // Nothing is rendered here, so the picture is the screen's size in opaque black.
        public static void CaptureScreenshot(string filename)
        {
            string path = filename;
            if (!Path.IsPathRooted(filename) && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
            {
                path = Path.Combine(Application.persistentDataPath, filename);
            }
            path = Path.GetFullPath(path);
            int w = Math.Max(1, Screen.width), h = Math.Max(1, Screen.height);
            // With alpha: BigGustave writes an RGB image as a palette one that it cannot read back at odd widths.
            PngBuilder builder = PngBuilder.Create(w, h, true);
            Pixel black = new Pixel(0, 0, 0, 255, false);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    builder.SetPixel(black, x, y);
                }
            }
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // The file is written at once, inside this call, unlike Unity, which captures the
                // screenshot at the end of the frame, so the file is not there when the call
                // returns.
                File.WriteAllBytes(path, builder.Save());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("Failed to store screen shot (" + path + "): " + e.Message);
            }
        }
    }
}
