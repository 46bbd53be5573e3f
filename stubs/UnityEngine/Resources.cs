// Stand-in for the Unity engine's Resources, TextAsset, ScriptableObject and AssetBundle: assets are objects
// that the host registered, files under Host.ResourcesRoot, or blank placeholders (DESIGN.md); not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] _bytes = new byte[0];
        private string _text = "";

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            _text = text ?? "";
            _bytes = Encoding.UTF8.GetBytes(_text);
        }

        internal static TextAsset FromBytes(string name, byte[] bytes)
        {
            TextAsset asset = new TextAsset();
            asset.name = name;
            asset._bytes = bytes;
            asset._text = Resources.DecodeText(bytes);
            return asset;
        }

        public string text
        {
            get { return _text; }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        private static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        // Awake and OnEnable run at creation, as for Unity's ScriptableObjects.
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = CreateUnawakened(type);
            if ((object)so != null)
            {
                Awaken(so);
            }
            return so;
        }

        internal static ScriptableObject CreateUnawakened(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("ScriptableObject.CreateInstance: invalid type " + type);
                return null;
            }
            ScriptableObject so;
            try
            {
                so = (ScriptableObject)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e);
                return null;
            }
            return so;
        }

        internal static void Awaken(ScriptableObject so)
        {
            CallIfPresent(so, "Awake");
            CallIfPresent(so, "OnEnable");
        }

        private static void CallIfPresent(ScriptableObject so, string name)
        {
            foreach (MethodInfo m in Messages.MethodsNamed(so.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    Messages.Call(so, m, null);
                    return;
                }
            }
        }
    }

    // A bundle is a folder or a zip file of assets found by file name (with or without extension).
    public class AssetBundle : Object
    {
        private string _path;

        public static AssetBundle CreateFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || (!File.Exists(path) && !Directory.Exists(path)))
            {
                Debug.LogError("AssetBundle: no file at " + path);
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle._path = path;
            bundle.name = Path.GetFileName(path);
            return bundle;
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            string entryName;
            byte[] data = ReadEntry(name, out entryName);
            if (data == null)
            {
                return null;
            }
            return Resources.AssetFromFile(Path.GetFileNameWithoutExtension(entryName), Path.GetExtension(entryName), data, type ?? typeof(Object));
        }

        private byte[] ReadEntry(string name)
        {
            string entryName;
            return ReadEntry(name, out entryName);
        }

        private byte[] ReadEntry(string name, out string entryName)
        {
            entryName = null;
            if (string.IsNullOrEmpty(name) || _path == null)
            {
                return null;
            }
            try
            {
                if (Directory.Exists(_path))
                {
                    foreach (string file in Directory.GetFiles(_path, "*", SearchOption.AllDirectories))
                    {
                        if (NameMatches(Path.GetFileName(file), name))
                        {
                            entryName = Path.GetFileName(file);
                            return File.ReadAllBytes(file);
                        }
                    }
                    return null;
                }
                using (ZipArchive zip = ZipFile.OpenRead(_path))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (NameMatches(entry.Name, name))
                        {
                            entryName = entry.Name;
                            using (Stream s = entry.Open())
                            using (MemoryStream ms = new MemoryStream())
                            {
                                s.CopyTo(ms);
                                return ms.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("AssetBundle " + _path + ": " + e.Message);
            }
            return null;
        }

        private static bool NameMatches(string fileName, string name)
        {
            string wanted = Path.GetFileName(name.Replace('\\', '/'));
            return string.Equals(fileName, wanted, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(Path.GetFileNameWithoutExtension(fileName), wanted, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
        private static readonly string[] AudioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        private static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>(StringComparer.Ordinal);
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>(StringComparer.Ordinal);

        internal static void Register(string path, Object obj)
        {
            path = Normalize(path);
            GameObject go = obj as GameObject;
            // A registered object plays a prefab: it leaves the scene, and Instantiate gives live clones.
            if ((object)go != null && go._inScene && (object)go.transform._parent == null)
            {
                Host.SetInScene(go, false);
            }
            if ((object)obj == null)
            {
                _registered.Remove(path);
            }
            else
            {
                _registered[path] = obj;
            }
        }

        internal static void Clear()
        {
            _registered.Clear();
            _loaded.Clear();
        }

        private static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            if (path.Length == 0)
            {
                return null;
            }

            Object registered;
            if (_registered.TryGetValue(path, out registered))
            {
                return OfType(registered, type);
            }

            string key = type.FullName + "|" + path;
            Object cached;
            if (_loaded.TryGetValue(key, out cached) && Object.IsAlive(cached))
            {
                return cached;
            }

            // Where Unity gives null for a path with no asset, this stub falls back to Blank. An
            // untyped, GameObject or component load of a missing path therefore still gets a
            // placeholder object, and that result is cached like a real one.
            Object result = LoadFile(path, type) ?? Blank(path, type);
            if ((object)result != null)
            {
                _loaded[key] = result;
            }
            return result;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the returned operation is already done, whereas Unity frees
            // assets nothing references any more.
            return AsyncOperation.Done();
        }

        // The loaded assets and scene objects of the type (an array of that type, so it casts to T[]).
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            HashSet<Object> seen = new HashSet<Object>(ReferenceEqualityComparer.Instance);
            foreach (Object o in _registered.Values)
            {
                AddIf(o, type, found, seen);
            }
            foreach (Object o in _loaded.Values)
            {
                AddIf(o, type, found, seen);
            }
            foreach (Object o in Host.FindSceneObjects(type, false))
            {
                AddIf(o, type, found, seen);
            }
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                array.SetValue(found[i], i);
            }
            return (Object[])array;
        }

        private static void AddIf(Object o, Type type, List<Object> found, HashSet<Object> seen)
        {
            if (Object.IsAlive(o) && type.IsInstanceOfType(o) && seen.Add(o))
            {
                found.Add(o);
            }
        }

        private static Object OfType(Object obj, Type type)
        {
            if (type.IsInstanceOfType(obj))
            {
                return obj;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string root = Host.ResourcesRoot;
            if (string.IsNullOrEmpty(root))
            {
                return null;
            }
            string dir = Path.Combine(root, Path.GetDirectoryName(path.Replace('/', Path.DirectorySeparatorChar)) ?? "");
            string baseName = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (bool ignoreCase in new[] { false, true })
            {
                StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                foreach (string file in files)
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(file), baseName, comparison) &&
                        !file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        private static Object LoadFile(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            byte[] data;
            try
            {
                data = File.ReadAllBytes(file);
            }
            catch (IOException e)
            {
                Debug.LogError("Resources.Load " + path + ": " + e.Message);
                return null;
            }
            return AssetFromFile(Path.GetFileName(path), Path.GetExtension(file), data, type);
        }

        // An asset made from a file's content: a text asset, a ScriptableObject read from JSON, or a blank asset of
        // the file's kind (image, audio) when it fits the type asked for.
        internal static Object AssetFromFile(string name, string extension, byte[] data, Type type)
        {
            string ext = (extension ?? "").ToLowerInvariant();
            // Unity loads ScriptableObjects from its own serialized asset files; this stub builds
            // them only from .json files whose fields match the class.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && ext == ".json")
            {
                // Fields are read before Awake and OnEnable, as when Unity loads an asset.
                ScriptableObject so = ScriptableObject.CreateUnawakened(type);
                if ((object)so != null)
                {
                    so.name = name;
                    FillFromJson(so, DecodeText(data));
                    ScriptableObject.Awaken(so);
                }
                return so;
            }
            if (Array.IndexOf(TextExtensions, ext) >= 0 && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return TextAsset.FromBytes(name, data);
            }
            if (type == typeof(Object))
            {
                if (Array.IndexOf(ImageExtensions, ext) >= 0)
                {
                    type = typeof(Texture2D);
                }
                else if (Array.IndexOf(AudioExtensions, ext) >= 0)
                {
                    type = typeof(AudioClip);
                }
                else
                {
                    return null;
                }
            }
            // An image file gives a Texture2D with no pixels and a width and height of zero here,
            // because its bytes never reach LoadImage; Unity imports the actual picture. Audio
            // files likewise give an empty AudioClip.
            return BlankAsset(name, type);
        }

        // Missing content: a placeholder prefab for objects and components, a blank art asset; data (text,
        // ScriptableObject) stays missing.
        private static Type ArtTypeFromFolders(string path)
        {
            foreach (string folder in path.Split('/'))
            {
                string f = folder.ToLowerInvariant();
                if (f == "audio" || f == "sounds" || f == "sound")
                {
                    return typeof(AudioClip);
                }
                if (f == "images" || f == "textures" || f == "texture")
                {
                    return typeof(Texture2D);
                }
            }
            return typeof(Object);
        }

        private static Object Blank(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object))
            {
                // An untyped load gets the asset's own type; with no file, a folder named for sounds or images says it.
                type = ArtTypeFromFolders(path);
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string prefabKey = typeof(GameObject).FullName + "|" + path;
                Object prefab;
                if (!_loaded.TryGetValue(prefabKey, out prefab) || !Object.IsAlive(prefab))
                {
                    prefab = Host.CreatePrefab(name, true);
                    _loaded[prefabKey] = prefab;
                }
                return OfType(prefab, type);
            }
            if (type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            return BlankAsset(name, type);
        }

        private static Object BlankAsset(string name, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) ||
                type == typeof(GameObject) || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        internal static string DecodeText(byte[] data)
        {
            if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            {
                return Encoding.UTF8.GetString(data, 3, data.Length - 3);
            }
            return Encoding.UTF8.GetString(data);
        }

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            Converters = { new JsonStringEnumConverter() }
        };

        // Sets the serialized fields named in a JSON object (names as in the class, case ignored).
        private static void FillFromJson(ScriptableObject target, string json)
        {
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                Debug.LogError("Resources: bad JSON for " + target.name + ": " + e.Message);
                return;
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    return;
                }
                FieldInfo[] fields = Serialization.SerializedFields(target.GetType());
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    FieldInfo field = Array.Find(fields, f => f.Name == property.Name) ??
                        Array.Find(fields, f => string.Equals(f.Name, property.Name, StringComparison.OrdinalIgnoreCase));
                    if (field == null)
                    {
                        continue;
                    }
                    try
                    {
                        field.SetValue(target, property.Value.Deserialize(field.FieldType, JsonOptions));
                    }
                    catch (Exception e) when (e is JsonException || e is NotSupportedException || e is ArgumentException)
                    {
                        Debug.LogError("Resources: field " + field.Name + " of " + target.name + ": " + e.Message);
                    }
                }
            }
        }
    }
}
