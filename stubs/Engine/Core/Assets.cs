// Stand-in for the engine's asset types: Texture, Texture2D, RenderTexture, Graphics.Blit, Material, Shader,
// Sprite, AudioClip, Font, Mesh. No art is drawn: a texture keeps its size, its pixels and the encoded image it
// was loaded from; a material keeps its shader and property values.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 4;
        [SerializeField] internal int m_Height = 4;
        // the encoded image (PNG/JPG) the pixels came from, while they are unchanged
        internal byte[] m_Encoded;
        internal Color32[] m_Pixels;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }

        internal Color32[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color32[m_Width * m_Height];
                return m_Pixels;
            }
        }

        internal void CopyImageFrom(Texture src)
        {
            m_Width = src.m_Width;
            m_Height = src.m_Height;
            m_Encoded = src.m_Encoded;
            m_Pixels = src.m_Pixels == null ? null : (Color32[])src.m_Pixels.Clone();
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { format = textureFormat; }

        /// <summary>
        /// Always true in this stub, even after Apply with makeNoLongerReadable, whereas Unity
        /// reports false for a texture that is not readable.
        /// </summary>
        public bool isReadable { get { return true; } }

        /// <summary>
        /// Out-of-range coordinates are always clamped here, whatever wrapMode says, while Unity
        /// clamps or repeats them according to the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return Pixels[Clamp(y, m_Height) * m_Width + Clamp(x, m_Width)]; }
        public void SetPixel(int x, int y, Color color) { Pixels[Clamp(y, m_Height) * m_Width + Clamp(x, m_Width)] = color; m_Encoded = null; }
        public Color[] GetPixels() { return Array.ConvertAll(Pixels, c => (Color)c); }
        public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
        public void SetPixels(Color[] colors) { m_Pixels = Array.ConvertAll(colors, c => (Color32)c); m_Encoded = null; }
        public void SetPixels32(Color32[] colors) { m_Pixels = (Color32[])colors.Clone(); m_Encoded = null; }
        /// <summary>
        /// These Apply overloads do nothing in this stub, whereas in Unity Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            m_Width = width; m_Height = height; m_Pixels = null; m_Encoded = null;
            return true;
        }

        static int Clamp(int v, int size) { return Math.Max(0, Math.Min(size - 1, v)); }

        // The image's size is read from its header; the image itself is kept as it came.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!ImageSize(data, out int w, out int h)) { m_Width = m_Height = 8; m_Pixels = null; m_Encoded = null; return false; }
            // Only the size is taken from the header, so the pixels read as blank until code sets
            // them, unlike Unity, which decodes the image into them; markNonReadable is ignored.
            m_Width = w; m_Height = h; m_Pixels = null;
            m_Encoded = (byte[])data.Clone();
            return true;
        }

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) { h = (d[i + 5] << 8) | d[i + 6]; w = (d[i + 7] << 8) | d[i + 8]; return true; }
                    i += 2 + len;
                }
            }
            return false;
        }

        // Reads from RenderTexture.active into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            if (rt == null) return;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            if (sx == 0 && sy == 0 && destX == 0 && destY == 0 && sw == rt.width && sh == rt.height && sw == m_Width && sh == m_Height)
            {
                CopyImageFrom(rt);
                return;
            }
            Color32[] from = rt.Pixels, to = Pixels;
            for (int y = 0; y < sh; y++)
                for (int x = 0; x < sw; x++)
                {
                    int tx = destX + x, ty = destY + y, fx = sx + x, fy = sy + y;
                    if (tx < m_Width && ty < m_Height && fx < rt.width && fy < rt.height) to[ty * m_Width + tx] = from[fy * rt.width + fx];
                }
            m_Encoded = null;
        }

        public byte[] EncodeToPNG()
        {
            if (m_Encoded != null && m_Encoded.Length > 8 && m_Encoded[0] == 0x89) return (byte[])m_Encoded.Clone();
            return Png.Encode(Pixels, m_Width, m_Height);
        }

        /// <summary>
        /// Both JPG overloads give PNG data and ignore quality, unlike Unity, which encodes JPEG.
        /// </summary>
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
    }

    // A plain PNG writer (8-bit RGBA, no filtering) for textures whose pixels were set by code.
    internal static class Png
    {
        internal static byte[] Encode(Color32[] pixels, int w, int h)
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = pixels[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            Be(ihdr, 0, w); Be(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            Be(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            Be(tail, 0, (int)(crc ^ 0xFFFFFFFF));
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTextureFormat format { get; set; }
        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }

        public bool Create() { return true; }
        public void Release() { m_Pixels = null; m_Encoded = null; }
        /// <summary>
        /// Always true here, unlike Unity, which reports false before Create or after Release.
        /// </summary>
        public bool IsCreated() { return true; }

        /// <summary>
        /// Each call makes a new texture rather than reusing one from a pool as Unity does.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { temp?.Release(); }
    }

    public static class Graphics
    {
        // Copies the source image into the destination (same size: no scaling is drawn).
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null) return;
            // When the sizes differ, dest is left unchanged here, unlike Unity, which scales the
            // source to fit.
            if (source.width == dest.width && source.height == dest.height) dest.CopyImageFrom(source);
        }

        /// <summary>
        /// The material is ignored, so no shader pass runs, unlike Unity.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        // Every shader the code names exists (no shader is compiled here).
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any non-null name yields a shader here, unlike Unity, which returns null when no
            // shader has that name.
            if (!s_Shaders.TryGetValue(name, out Shader s) || s == null) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }

        internal static string IdToName(int id)
        {
            foreach (var kv in s_Ids) if (kv.Value == id) return kv.Key;
            return "#" + id;
        }

        public bool isSupported { get { return true; } }
        public int renderQueue { get; set; } = 2000;
    }

    public class Material : Object
    {
        [SerializeField] internal Shader m_Shader;
        internal Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Props = new Dictionary<string, object>(source.m_Props);
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get; set; } = 2000;
        public string[] shaderKeywords { get; set; } = new string[0];

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        /// <summary>
        /// Both overloads are always true here, while Unity returns false when the material's
        /// shader lacks the property.
        /// </summary>
        public bool HasProperty(string name) { return true; }
        public bool HasProperty(int nameID) { return true; }

        // A property never set reads as the blank material's value: white for colours.
        public Color GetColor(string name) { return Get(name, Color.white); }
        public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IdToName(nameID)); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IdToName(nameID)); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_Offset", Vector2.zero); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST_Offset"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST_Scale", Vector2.one); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST_Scale"] = value; }
        /// <summary>
        /// Neither keyword method changes shaderKeywords here, unlike Unity, where enabling or
        /// disabling a keyword updates that list.
        /// </summary>
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
        public void CopyPropertiesFromMaterial(Material mat) { m_Props = new Dictionary<string, object>(mat.m_Props); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class AudioClip : Object
    {
        [SerializeField] internal float m_Length;
        public float length { get { return m_Length; } }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples { get { return (int)(m_Length * frequency); } }
        public bool LoadAudioData() { return true; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, m_Length = (float)lengthSamples / frequency };
        }
    }

    public class Font : Object
    {
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        public int fontSize { get; set; }
        public string[] fontNames { get; set; } = new string[0];

        public Font() { }
        public Font(string name) { this.name = name; }

        /// <summary>
        /// Always true here, unlike Unity, which returns false for a character the font lacks.
        /// </summary>
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        /// <summary>
        /// Does nothing in this stub, so bounds keeps whatever was set, unlike Unity, which
        /// computes them from the vertices.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }
}
