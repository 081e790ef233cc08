// Stand-in for Unity: application, time, input, log, player prefs, resources, assets and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, ChineseSimplified = 40, ChineseTraditional = 41 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static Application() { Host.Init(); }
        /// <summary>Settable by the host; IPhonePlayer unless set.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.IPhonePlayer;
        /// <summary>Settable by the host; ChineseSimplified unless set.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        /// <summary>
        /// Read-only in Unity, which takes it from the project; here it is a fixed value that the
        /// host can change, like internetReachability below.
        /// </summary>
        public static string version { get; set; } = "1.0.0";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // Nothing is opened; the url is only recorded for the host and logged.
            Host.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.RequestQuit();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        /// <summary>
        /// A name that was never set gives 0 or false here, while Unity throws an ArgumentException
        /// for an axis or button not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return buttons.TryGetValue(buttonName, out bool v) && v; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "iPhone10,3";
    }

    /// <summary>Kept in PlayerPrefs.json beside the program; Save writes it.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return store.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }
        public static void DeleteAll() { store = new Store(); }
        /// <summary>
        /// Only this call writes the file, while Unity also writes the preferences when the
        /// application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(store)); }
        static void Remove(string key)
        {
            store.ints.Remove(key);
            store.strings.Remove(key);
        }
    }

    /// <summary>Reads Resources/ beside the program: name.prefab.json, name.txt, name.png, name.wav.</summary>
    public static class Resources
    {
        class Prefab
        {
            public string name { get; set; }
            public bool active { get; set; } = true;
            public List<string> components { get; set; } = new List<string>();
            public List<Prefab> children { get; set; } = new List<Prefab>();
        }
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab.json"))
            {
                var p = JsonSerializer.Deserialize<Prefab>(File.ReadAllText(file + ".prefab.json"));
                Host.loadingAsset = true;
                try { asset = Build(p, null); }
                finally { Host.loadingAsset = false; }
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
            else if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
                asset = new AudioClip();
            else if (File.Exists(file + ".png"))
            {
                var tex = new Texture2D(File.ReadAllBytes(file + ".png"));
                if (type.IsAssignableFrom(typeof(Sprite))) asset = new Sprite { texture = tex };
                else if (type.IsAssignableFrom(typeof(Texture2D))) asset = tex;
            }
            if (asset != null) asset.name = Path.GetFileName(path);
            return cache[key] = asset;
        }

        static GameObject Build(Prefab p, Transform parent)
        {
            var go = new GameObject(p.name, false);
            go.activeSelfValue = p.active;
            if (parent != null) go.transform.SetParent(parent);
            foreach (string c in p.components) go.AddComponent(FindType(c));
            foreach (var child in p.children) Build(child, go.transform);
            return go;
        }

        static Type FindType(string name)
        {
            var found = new[] { typeof(Object).Assembly, System.Reflection.Assembly.Load("Assembly-CSharp") }
                .Select(a => a.GetTypes().FirstOrDefault(t => t.FullName == name || t.Name == name))
                .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
            if (found == null) throw new TypeLoadException("No component type " + name);
            return found;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Keeps the file bytes as given, undecoded, so there is no width or height; Unity's
        /// Texture2D is built from a size and gets image bytes through LoadImage.
        /// </summary>
        public Texture2D(byte[] data) { this.data = data; }
        public byte[] data { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play()
        {
            // No sound plays, and isPlaying stays true until Stop, while Unity clears it when the
            // clip ends.
            isPlaying = true;
            Debug.Log("Audio play: " + name);
        }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { Debug.Log("Audio one shot: " + (clip != null ? clip.name : "none")); }
    }

    public class Mesh : Object
    {
        /// <summary>Counts the uploads of mesh data to the renderer.</summary>
        public int uploads;
        Vector3[] _vertices = new Vector3[0];
        Color[] _colors = new Color[0];
        Vector2[] _uv = new Vector2[0];
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); uploads++; } }
        /// <summary>
        /// No length check against the vertices here, while Unity rejects a colour or uv array
        /// whose length differs from the vertex count and logs an error.
        /// </summary>
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); uploads++; } }
        public Color32[] colors32 { get { return _colors.Select(c => (Color32)c).ToArray(); } set { _colors = value.Select(c => (Color)c).ToArray(); uploads++; } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); uploads++; } }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator<object>
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
        public void Dispose() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Takes one type only, while Unity's attribute also has constructors for two and three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    /// <summary>
    /// These drop their text, which Unity's attributes keep as componentMenu and tooltip.
    /// </summary>
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
}
