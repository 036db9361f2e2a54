// Stand-in for the rest of the Unity engine that the game calls (time, input, screen, application,
// PlayerPrefs, maths, sound, animation, UI images, WWW): not Unity. No renderer and no sound: what the
// scripts do is recorded with Engine.Log, and the host sets the screen, language and network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A plain field that Engine.Frame advances, unlike Unity, where Time.time is a read-only
        /// property that the engine updates.
        /// </summary>
        public static float time;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host sets the input for one frame; the mouse follows the touch, as on a phone.
    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode? key;
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touch == null ? 0 : 1;
        /// <summary>
        /// The index is ignored and there is at most one touch, unlike Unity, which keeps a touch
        /// per finger and rejects an index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
        public static bool GetMouseButtonDown(int button) => touch?.phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => touch != null && touch.Value.phase != TouchPhase.Ended;
        public static bool GetMouseButtonUp(int button) => touch?.phase == TouchPhase.Ended;
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static float dpi = 480;
    }

    public enum SystemLanguage { Japanese, Korean }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isEditor;
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only logs, unlike Unity, where Quit closes the player and OpenURL hands the address to
        /// the system.
        /// </summary>
        public static void Quit() => Engine.Log("application quit");
        public static void OpenURL(string url) => Engine.Log("url opened: " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    // Kept in a text file, a key and its value a line, so that they outlast a run.
    public static class PlayerPrefs
    {
        static string path = "player.prefs";
        static Dictionary<string, string> data;

        public static string Path { get => path; set { path = value; data = null; } }

        static Dictionary<string, string> Data => data ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        /// <summary>
        /// Writes the whole file on every set, unlike Unity, which keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Data[key] = value; Save("saved " + key + " = " + value); }
        public static void DeleteAll() { Data.Clear(); Save("saved data deleted"); }

        static void Save(string record)
        {
            File.WriteAllLines(path, Data.Select(p => p.Key + "\t" + p.Value));
            Engine.Log(record);
        }
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
        /// <summary>
        /// The maximum is never returned here, because NextDouble stays below 1, unlike Unity's
        /// float Range, which includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        /// <summary>
        /// Only logs the clip's name, and volume and loop have no effect, unlike Unity, which plays
        /// the sound.
        /// </summary>
        public void Play() => Engine.Log("bgm: " + clip.name);
        public void Stop() => Engine.Log("bgm stopped");
        public void PlayOneShot(AudioClip sound) => Engine.Log("sound: " + sound.name);
    }

    public class Animator : Component
    {
        public readonly List<string> Calls = new();
        public void SetFloat(string name, float value) => Calls.Add(name + " " + value);
        public void SetTrigger(string name) => Calls.Add(name);
    }

    // A real HTTP POST of the form's fields; a coroutine that yields it waits until it is done.
    public class WWW
    {
        static readonly HttpClient client = new() { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task request;
        public string text, error;

        public WWW(string url, WWWForm form)
        {
            var content = new FormUrlEncodedContent(form.fields.ToList());
            request = Task.Run(async () =>
            {
                try
                {
                    var response = await client.PostAsync(url, content);
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) { error = (int)response.StatusCode + " " + response.ReasonPhrase; }
                }
                catch (Exception e) { error = e.Message; }
            });
        }

        internal void Wait() => request.Wait();
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new();
        public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }
}
