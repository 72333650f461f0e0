// Stand-in for UnityEngine asset classes (Unity 4 API): TextAsset, Material, Shader, Texture, Texture2D, RenderTexture, Mesh, AudioClip, AnimationClip, PhysicMaterial, AssetBundle, ScriptableObject.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        public string text
        {
            get
            {
                // a UTF-8 BOM is not part of the text (as Unity)
                if (m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF)
                    return Encoding.UTF8.GetString(m_Bytes, 3, m_Bytes.Length - 3);
                return Encoding.UTF8.GetString(m_Bytes);
            }
        }

        public override string ToString() { return text; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>Shaders are not here: any name gives a blank shader of that name.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }

        /// <summary>
        /// Does nothing here; Unity loads all shaders in advance.
        /// </summary>
        public static void WarmupAllShaders() { }
    }

    /// <summary>Material: a named shader and the colour/float properties set on it.</summary>
    public class Material : Object
    {
        Shader m_Shader;
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            if (source == null) return;
            m_Shader = source.m_Shader;
            name = source.name;
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, Color> kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, float> kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
        }

        internal Material() { m_Shader = Shader.Find("Diffuse"); }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public int renderQueue { get; set; }
        public Texture mainTexture { get; set; }

        /// <summary>Art is not here, so a property exists once it has been set (or is the main colour).</summary>
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        internal Material CloneMaterial()
        {
            Material m = new Material(this);
            m.name = name + " (Instance)";
            return m;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipmap arguments are ignored here; Unity creates the texture in that
        /// pixel format, with or without a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        internal Texture2D() { }

        /// <summary>There is no frame buffer to read: the texture keeps its blank pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Empty here; Unity uploads pixels changed on the CPU to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>A valid PNG of the texture's size, all pixels black.</summary>
        public byte[] EncodeToPNG()
        {
            return Png.Encode(Math.Max(1, width), Math.Max(1, height));
        }
    }

    public class RenderTexture : Texture
    {
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Mesh() { }

        public int vertexCount { get; private set; }

        /// <summary>Meshes carry no vertices here; combining keeps only the count.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            int n = 0;
            foreach (CombineInstance ci in combine)
                if (ci.mesh != null) n += ci.mesh.vertexCount;
            vertexCount = n;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here; Unity gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        /// <summary>
        /// It has no setter and nothing assigns it, so it stays 0 and every AnimationState built on
        /// such a clip has length 0; Unity gives the clip's length in seconds.
        /// </summary>
        public float length { get; }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }

        public float bounciness { get; set; }
    }

    /// <summary>No network, so bundles are never downloaded; an empty bundle has no main asset.</summary>
    public sealed class AssetBundle : Object
    {
        public Object mainAsset { get { return null; } }

        /// <summary>
        /// Only marks the bundle destroyed and ignores unloadAllLoadedObjects; in Unity, true also
        /// destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
    }

    internal static class Png
    {
        internal static byte[] Encode(int w, int h)
        {
            // raw scanlines: filter byte 0 + RGB black, stored (uncompressed) deflate blocks
            byte[] raw = new byte[h * (1 + w * 3)];
            List<byte> z = new List<byte>();
            z.Add(0x78); z.Add(0x01);
            int pos = 0;
            do
            {
                int len = Math.Min(65535, raw.Length - pos);
                bool last = pos + len >= raw.Length;
                z.Add((byte)(last ? 1 : 0));
                z.Add((byte)(len & 0xFF)); z.Add((byte)(len >> 8));
                z.Add((byte)(~len & 0xFF)); z.Add((byte)((~len >> 8) & 0xFF));
                for (int i = 0; i < len; i++) z.Add(raw[pos + i]);
                pos += len;
            } while (pos < raw.Length);
            uint a = 1, b = 0;
            foreach (byte x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
            uint adler = (b << 16) | a;
            z.Add((byte)(adler >> 24)); z.Add((byte)(adler >> 16)); z.Add((byte)(adler >> 8)); z.Add((byte)adler);

            List<byte> png = new List<byte>(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            Put32(ihdr, 0, (uint)w); Put32(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 2; // 8 bit RGB
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put32(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void Chunk(List<byte> png, string type, byte[] data)
        {
            byte[] len = new byte[4];
            Put32(len, 0, (uint)data.Length);
            png.AddRange(len);
            byte[] td = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(td, 0);
            data.CopyTo(td, 4);
            png.AddRange(td);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in td)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            crc ^= 0xFFFFFFFF;
            byte[] c = new byte[4];
            Put32(c, 0, crc);
            png.AddRange(c);
        }
    }
}
