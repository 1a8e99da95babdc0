// Stand-in for the Unity engine's assets and services: textures, sprites, Resources, PlayerPrefs, Debug, Application, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        [NonSerialized] byte[] data;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            data = new byte[width * height * 4];
        }

        public void LoadRawTextureData(byte[] raw)
        {
            Array.Copy(raw, data, data.Length);
        }

        public byte[] GetRawTextureData() { return (byte[])data.Clone(); }

        /// <summary>
        /// Does nothing in this stub. In Unity, Apply sends the changed pixel data to the GPU, and
        /// edits made without it are not drawn.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public Sprite(string name, Texture2D texture = null)
        {
            this.name = name;
            this.texture = texture;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Root: the Resources folder beside the running program. A missing asset gives null or an empty array.
    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            // This stub only finds files ending in .png or .txt, while Unity's Resources.Load
            // returns assets of any imported type.
            return LoadFile(path + ".png", path) ?? LoadFile(path + ".txt", path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
                return LoadFile(path + ".txt", path) as T;
            Texture2D texture = LoadFile(path + ".png", path) as Texture2D;
            if (typeof(T) == typeof(Sprite))
                return texture == null ? null : SpriteOf(texture, path) as T;
            return texture as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                T single = Load<T>(path);
                return single == null ? new T[0] : new[] { single };
            }
            return Directory.GetFiles(folder, "*.png")
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load<T>(path + "/" + n))
                .ToArray();
        }

        static Sprite SpriteOf(Texture2D texture, string path)
        {
            string key = path + ".sprite";
            Object sprite;
            if (!loaded.TryGetValue(key, out sprite))
                loaded[key] = sprite = new Sprite(texture.name, texture);
            return (Sprite)sprite;
        }

        static Object LoadFile(string file, string path)
        {
            Object asset;
            if (loaded.TryGetValue(file, out asset))
                return asset;
            string full = Path.Combine(Root, file);
            if (!File.Exists(full))
                return null;
            string name = Path.GetFileName(path);
            if (file.EndsWith(".txt"))
            {
                asset = new TextAsset { name = name, text = File.ReadAllText(full) };
            }
            else
            {
                ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(full), ColorComponents.RedGreenBlueAlpha);
                Texture2D texture = new Texture2D(image.Width, image.Height, TextureFormat.RGBA32, false);
                texture.LoadRawTextureData(image.Data);
                texture.name = name;
                asset = texture;
            }
            return loaded[file] = asset;
        }
    }

    // Int values by key, kept in PlayerPrefs.txt in the working folder from one start to the next.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        const string FileName = "PlayerPrefs.txt";

        internal static void Reload() { values = null; }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int cut = line.LastIndexOf('=');
                            if (cut > 0)
                                values[line.Substring(0, cut)] = int.Parse(line.Substring(cut + 1));
                        }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt rewrites the whole file at once in this stub. Unity keeps changes in
            // memory until PlayerPrefs.Save or a normal quit writes them.
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
                Host.Output.WriteLine(message);
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled)
                Host.Output.WriteLine("ERROR: " + message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Host.sceneName; } }

        public static void LoadLevel(string name) { Host.pendingScene = name; }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Host.pendingScene = name;
            return new AsyncOperation();
        }

        public static void Quit()
        {
            Host.Output.WriteLine("quit");
            Host.quit = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public enum KeyCode { B = 98, Escape = 27 }

    public static class Input
    {
        public static bool multiTouchEnabled;
        public static Vector3 mousePosition;
        internal static bool held, down, up;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Gives the same result as GetKeyDown from the same key set in this stub. Unity's GetKeyUp
        /// is true only on the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }
}
