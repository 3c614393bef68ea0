// Stand-in for Unity's services (Resources and the asset types, PlayerPrefs, Application, Debug, Camera,
// ParticleSystem, the Android bridge): the engine is not available here. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Resources.Load(path) returns this object from now on (until Reset).</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
        }

        internal static GameObject Prefab(string path)
        {
            return prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }

        static partial void ResetServices()
        {
            prefabs.Clear();
            Resources.placeholders.Clear();
            PlayerPrefs.store = null;
            AnimationClip.table = null;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".xml" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unlike Unity, where unloading finishes on a later frame, the operation returned here
            // is already done and nothing is freed.
            return new AsyncOperation { isDone = true };
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Text files come from EngineHost.ResourcesDir, prefabs from EngineHost.RegisterPrefab; art is not
        /// shipped, so any other asset type is answered with a blank placeholder named after the path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(EngineHost.ResourcesDir, path + extension);
                    if (File.Exists(file))
                        return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                if (type == typeof(TextAsset))
                    return null;
            }
            GameObject prefab = EngineHost.Prefab(path);
            if (type == typeof(Object) || type == typeof(GameObject))
                return prefab;
            if (prefab != null && typeof(Component).IsAssignableFrom(type) && prefab.GetComponent(type) != null)
                return prefab.GetComponent(type);
            // Unity gives null when no asset exists at the path; this stub instead gives a cached
            // blank instance of the requested type, the same one for each type and path.
            return Placeholder(type, path);
        }

        internal static Object Placeholder(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!placeholders.TryGetValue(key, out Object asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                placeholders[key] = asset;
            }
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Font : Object { }

    public class Sprite : Object
    {
        Texture2D blank;

        public Texture2D texture
        {
            // Unlike Unity, which gives the texture the sprite was cut from, this gives a blank
            // 1x1 texture made on first use and kept.
            get { return blank ?? (blank = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name }); }
        }

        public Rect rect
        {
            get { return new Rect(0, 0, texture.width, texture.height); }
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>Nothing renders into it here.</summary>
    public class RenderTexture : Object
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The sizes are ignored here, while Unity's texture takes them.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Texture2D : Object
    {
        internal readonly int width, height;
        readonly byte[] pixels;   // RGBA, bottom row first as in Unity

        /// <summary>
        /// The format and mip flag are ignored: pixels are always stored as 4 bytes each, while
        /// Unity's RGB24 keeps 3.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Nothing is drawn here, so what is read is the camera's clear colour: opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + (int)source.height && y < height; y++)
                for (int x = destX; x < destX + (int)source.width && x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
        }

        /// <summary>
        /// Unity uploads pixel changes to the GPU here; this stub does nothing, as there is no GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>A plain PNG (8-bit RGBA, one zlib stream).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * 4, width * 4);
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                zlib.Write(raw.ToArray());
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            png.Write(head);
            png.Write(data);
            png.Write(tail);
        }

        static void BigEndian(byte[] buffer, int at, uint value)
        {
            for (int i = 0; i < 4; i++)
                buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Unlike Unity, no frame is drawn, so a target texture keeps whatever it held.
        /// </summary>
        public void Render() { }
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; }
        public Color startColor { get; set; }
    }

    /// <summary>Kept in PlayerPrefs.json in EngineHost.DataDir, written on every change.</summary>
    public static class PlayerPrefs
    {
        internal class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        internal static Store store;

        static string FilePath
        {
            get { return Path.Combine(EngineHost.DataDir, "PlayerPrefs.json"); }
        }

        static Store Prefs
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Prefs.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Prefs.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Prefs.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Prefs.ints[key] = value;
            // Unity writes PlayerPrefs to disk on Save or on quit; this stub rewrites the file on
            // every set.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Prefs.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Prefs.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        static void Remove(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.floats.Remove(key);
            Prefs.strings.Remove(key);
        }
    }

    public enum SystemLanguage { Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return EngineHost.DataDir; }
        }

        /// <summary>GAME_LANGUAGE names a SystemLanguage; English when unset.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage language)
                    ? language : SystemLanguage.English;
            }
        }

        /// <summary>GAME_OFFLINE=1 reports no network; requests still go out.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"
                    ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Unity opens the link in a browser; here it is only reported.
            EngineHost.Report("url", url);
        }
    }

    /// <summary>Log lines go to stderr only when GAME_LOG=1; an error is also reported.</summary>
    public static class Debug
    {
        static bool Logging
        {
            get { return Environment.GetEnvironmentVariable("GAME_LOG") == "1"; }
        }

        public static void Log(object message)
        {
            if (Logging)
                Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            if (Logging)
                Console.Error.WriteLine("error: " + message);
            EngineHost.Report("error", Convert.ToString(message));
        }
    }

    /// <summary>No Java here: calls are only logged.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("java new " + className);
        }

        public virtual void Call(string methodName, params object[] args)
        {
            Debug.Log("java " + className + "." + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("java " + className + "." + fieldName);
            // No Java field is read: unlike Unity, the answer is always the type's default.
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
