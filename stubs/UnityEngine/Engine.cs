// Stand-in for the Unity engine: the frame loop, time, input, preferences and quitting that the
// engine gives the scripts. The host (the start) loads the scene, runs the frames and sets the input.
namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> live = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<(GameObject obj, float at)> dying = new();

        // Forgets the scene, the time and the input, for a new play.
        public static void Reset()
        {
            live.Clear();
            routines.Clear();
            dying.Clear();
            Time.timeScale = 1f;
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            Application.isPlaying = true;
            Input.axes.Clear();
            Input.acceleration = Vector3.zero;
        }

        // Makes the objects and their children live, then wakes and starts their scripts.
        public static void Load(params GameObject[] roots)
        {
            var added = roots.SelectMany(Tree).ToList();
            live.AddRange(added);
            var scripts = added.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            scripts.ForEach(script => script.Call("Awake"));
            scripts.ForEach(script => script.Call("Start"));
        }

        static IEnumerable<GameObject> Tree(GameObject obj) =>
            obj.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(obj);

        internal static List<T> All<T>() => live.SelectMany(o => o.components).OfType<T>().ToList();

        // One frame of the given real seconds: bodies move, scripts update, coroutines resume,
        // due objects are destroyed, and the keys and buttons pressed for this frame are released.
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var body in All<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            foreach (var script in All<MonoBehaviour>().Where(s => s && s.enabled)) script.Call("Update");
            foreach (var coroutine in routines.ToList().Where(c => c.Due))
            {
                if (!coroutine.owner || !coroutine.Step()) routines.Remove(coroutine);
            }
            foreach (var (obj, _) in dying.Where(d => Time.time >= d.at).ToList()) Kill(obj);
            dying.RemoveAll(d => Time.time >= d.at);
            Input.keysDown.Clear();
            Input.mouseButtons.Clear();
        }

        static void Kill(GameObject obj)
        {
            foreach (var part in Tree(obj).ToList())
            {
                part.destroyed = true;
                live.Remove(part);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }

    public enum KeyCode { Return, Escape, F1 }

    // Set by the host: an axis, a key or mouse button pressed for one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<KeyCode> keysDown = new();
        public static readonly HashSet<int> mouseButtons = new();
        public static Vector3 acceleration;

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => buttonName == "Cancel" && GetKeyDown(KeyCode.Escape);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtons.Contains(button);
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static void Quit() => isPlaying = false;
    }

    // Kept as key=value lines in a file, so that they survive a restart.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
