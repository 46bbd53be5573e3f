// Stand-in for the Unity engine's rendering types (Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Font, Gizmos): they keep their values, nothing is drawn; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
        RGBA32,
        ARGB32
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // Every name is known: the first Find of a name makes a shader with that name.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find gives null for a name it does not know, but this stub hands back
            // a shader for any name it has not seen before.
            Shader shader;
            if (found.TryGetValue(name, out shader) && shader != null)
            {
                return shader;
            }
            shader = new Shader();
            shader.name = name;
            found[name] = shader;
            return shader;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipmap flag is ignored and no pixel storage is made: only size and format are kept,
        /// where Unity allocates the texture's pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        // Reads the size of PNG or JPEG data (the pixels are not kept); false for other data.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (!ImageSize.TryRead(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }
    }

    internal static class ImageSize
    {
        public static bool TryRead(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null)
            {
                return false;
            }
            // PNG: 8-byte signature, then the IHDR chunk with big-endian width and height.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                width = BigEndian(data, 16, 4);
                height = BigEndian(data, 20, 4);
                return width > 0 && height > 0;
            }
            // JPEG: walk the markers to the first start-of-frame segment.
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF)
                    {
                        return false;
                    }
                    byte marker = data[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int length = BigEndian(data, i + 2, 2);
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        height = BigEndian(data, i + 5, 2);
                        width = BigEndian(data, i + 7, 2);
                        return width > 0 && height > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        private static int BigEndian(byte[] data, int start, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | data[start + i];
            }
            return value;
        }
    }

    public class Font : Object
    {
    }

    // Keeps the shader and every property the code sets, by property name.
    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, Texture> pair in source.textures)
            {
                textures[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, float> pair in source.floats)
            {
                floats[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Color> pair in source.colors)
            {
                colors[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Vector4> pair in source.vectors)
            {
                vectors[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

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

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture texture;
            return textures.TryGetValue(propertyName, out texture) ? texture : null;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            return colors.TryGetValue(propertyName, out value) ? value : Color.white;
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            vectors[propertyName] = vector;
        }
    }

    public class Renderer : Component
    {
        private Material sharedMat;
        private Material instanceMat;
        private Vector3 boundsOffset;
        private Vector3 boundsSize;

        public bool enabled { get; set; } = true;

        // A renderer with no material gets a blank one when the code asks, as a placeholder.
        public Material sharedMaterial
        {
            get
            {
                // Unity gives null for a renderer that has no material; this stub makes an empty
                // one and keeps it.
                if (sharedMat == null)
                {
                    sharedMat = new Material();
                }
                return sharedMat;
            }
            set
            {
                sharedMat = value;
                instanceMat = null;
            }
        }

        // The renderer's own copy of its shared material, made on first use.
        public Material material
        {
            get
            {
                if (instanceMat == null)
                {
                    instanceMat = new Material(sharedMaterial);
                    sharedMat = instanceMat;
                }
                return instanceMat;
            }
            set
            {
                sharedMat = value;
                instanceMat = value;
            }
        }

        // World bounds: centred on the transform (plus an offset) with the size the host gave; empty
        // by default. Setting it keeps the offset from the transform, so the bounds follow the object.
        public Bounds bounds
        {
            get { return new Bounds(transform.position + boundsOffset, boundsSize); }
            set
            {
                boundsOffset = value.center - transform.position;
                boundsSize = value.size;
            }
        }

        public bool isVisible
        {
            // No camera is checked. The stub counts a renderer as visible whenever it is enabled
            // and its object is active in the hierarchy, whereas Unity's isVisible is true only
            // while some camera renders it.
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
