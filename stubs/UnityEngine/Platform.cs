// Stand-in for Unity's platform side: Camera projection, Input fed by the start, Application, Screen, PlayerPrefs in a
// file, Debug to standard error, Resources (registered prefabs, else blank assets), textures, audio and line renderers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.AllLive())
                    if (go.tag == "MainCamera")
                    {
                        Camera c = go.components.Find(x => x is Camera) as Camera;
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        Vector3 ViewDirection(Vector3 screen)
        {
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            return new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ViewDirection(position);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * (v * nearClipPlane), r * v);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (l.z == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            float nx = l.x / (l.z * TanHalf * Aspect), ny = l.y / (l.z * TanHalf);
            return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (ViewDirection(position) * position.z);
        }
    }

    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Only button 0 can read as pressed, while Unity also reports the right and middle mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        // The finger, as the start feeds it; a press or release shows for one frame.
        public static void SetTouch(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }

        internal static void EndFrame() { down = false; up = false; }
        internal static void Reset() { held = down = up = false; mousePosition = Vector3.zero; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataFolder;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        // The app's data folder (a setting of the start).
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null) dataFolder = Path.Combine(Path.GetTempPath(), "billiards-data");
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set { dataFolder = value; PlayerPrefs.Reset(); }
        }

        public static void Quit() { Player.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }

        internal static void Reset() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int r;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }

        static void Set(string key, string value)
        {
            // Each set writes the whole file at once, while Unity writes to disk only on Save or
            // when the application quits.
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values)
                lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4 }

    // A texture with no pixels to draw: the renderer is not rebuilt, so a read-back is blank.
    public class Texture2D : Texture
    {
        byte[] data = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public bool LoadImage(byte[] bytes) { data = bytes ?? new byte[0]; return data.Length > 0; }
        /// <summary>
        /// This returns the bytes last given to LoadImage unchanged, or an empty array, while Unity
        /// encodes the texture's pixels as JPEG.
        /// </summary>
        public byte[] EncodeToJPG() { return data; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, while Unity clears it when the clip finishes
        /// playing.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = { Vector3.zero, new Vector3(0, 0, 1) }; // Unity's new LineRenderer has two positions
        public int positionCount { get { return points.Length; } }
        public void SetVertexCount(int count) { Array.Resize(ref points, count); }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // A prefab of the project's Resources folder; built with its objects kept out of the scene.
        public static void Register(string path, Func<GameObject> build)
        {
            bool before = Player.CreatingAssets;
            Player.CreatingAssets = true;
            try { assets[path] = build(); }
            finally { Player.CreatingAssets = before; }
        }

        internal static void Reset() { assets.Clear(); }

        public static Object Load(string path)
        {
            Object o;
            if (assets.TryGetValue(path, out o)) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Unity returns null for a missing resource, but an unregistered path never gives null
            // here. Sound and texture paths get empty new assets, and any other path gets a blank
            // GameObject. Each result is cached under its path.
            if (path.StartsWith("Sound/")) o = new AudioClip();
            else if (path.StartsWith("Textures/")) o = new Texture2D(2, 2);
            else return Blank(path, name);
            o.name = name;
            assets[path] = o;
            return o;
        }

        static Object Blank(string path, string name)
        {
            bool before = Player.CreatingAssets;
            Player.CreatingAssets = true;
            try { return assets[path] = new GameObject(name); }
            finally { Player.CreatingAssets = before; }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}
