// Stand-in for the game engine's value types, time, input, camera, saved values, resources and the
// plain components (UnityEngine). Only what the scripts in src/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
        public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        /// <summary>
        /// Names the five preset colours by their rgb and adds the alpha, unlike Unity, whose
        /// Color.ToString prints the RGBA numbers. For example, gray at alpha 0.5 gives "gray
        /// a0.5", and any colour at alpha 0 gives "clear".
        /// </summary>
        public override string ToString()
        {
            string[] names = { "white", "black", "gray", "red", "yellow" };
            Color[] colors = { white, black, gray, red, yellow };
            Color self = this;
            int i = Array.FindIndex(colors, c => c.r == self.r && c.g == self.g && c.b == self.b);
            string name = i < 0 ? "rgb(" + r + "," + g + "," + b + ")" : names[i];
            return a == 1 ? name : a == 0 ? "clear" : name + " a" + a;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup;
        public static float timeScale = 1;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, held, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// Only the left button (0) is ever reported. Unity also answers for buttons 1 and 2, which
        /// here always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }
    }

    /// <summary>A 1280 × 720 screen around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get { return Engine.SceneObjects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
        }

        private float PixelsPerUnit { get { return 360 / orthographicSize; } }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 eye = transform.position;
            // Unity maps points through the real screen size, but this stub uses a fixed screen
            // and never reads aspect. With orthographicSize 5 there are 72 pixels a unit, so
            // screen (712, 360) is one unit right of the camera.
            return new Vector3(eye.x + (screen.x - 640) / PixelsPerUnit, eye.y + (screen.y - 360) / PixelsPerUnit, eye.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 eye = transform.position;
            return new Vector3((world.x - eye.x) * PixelsPerUnit + 640, (world.y - eye.y) * PixelsPerUnit + 360, 0);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// OpenURL and Quit only print to the engine output, whereas Unity opens the address or
        /// ends the player.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open " + url); }
        public static void Quit() { Engine.Print("quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
    }

    /// <summary>Saved values, kept in a text file (a line a key) between runs.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lane-defence", "prefs.txt");

        public static string FilePath
        {
            get { return file; }
            set { file = value; values = null; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        /// <summary>
        /// Writes the whole file on every call, unlike Unity, which keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static IEnumerable<KeyValuePair<string, string>> All { get { return Values.OrderBy(p => p.Key); } }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Loads from the Resources folder beside the program: text files as TextAsset; there is no art.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string found = Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)))
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return found == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
        }

        /// <summary>
        /// Always gives an empty array, unlike Unity, which returns the matching assets under the
        /// path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Tile", "Tower" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, int> ints = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        internal override Object CloneRaw()
        {
            var copy = (Animator)base.CloneRaw();
            copy.ints = new Dictionary<string, int>(ints);
            return copy;
        }
    }

    public class AudioClip : Object
    {
        public float length = 0.5f;
    }

    /// <summary>Plays nothing aloud: a clip counts as playing for its length in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float startedAt = float.NaN;

        public bool isPlaying
        {
            get { return loop ? !float.IsNaN(startedAt) : Time.realtimeSinceStartup < startedAt + (clip == null ? 0 : clip.length); }
        }

        public void Play() { startedAt = Time.realtimeSinceStartup; }
    }
}
