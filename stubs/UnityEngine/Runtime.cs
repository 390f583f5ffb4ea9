// Stand-in for the Unity engine: Time, Input, Debug, PlayerPrefs, Application, scene loading,
// WWW (a real HTTP GET), asset bundles in the stand-in text format, Caching, Resources and the
// Android bridge (calls on the current activity reach the host's handler).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>
    /// Keeps engine state that the host drives. Time moves on by Advance, and Input presses last
    /// until EndFrame clears them. PlayerPrefs are stored as key=value lines with an "i:" or "s:"
    /// type prefix, and scene loads are recorded in Host.pendingLoad. Downloads and plain-text
    /// asset bundles resolve prefab names through Host.prefabs. The Time values are public fields
    /// here, unlike Unity, where they are read-only properties.
    /// </summary>
    public static class Time
    {
        public static float time, unscaledTime, deltaTime, unscaledDeltaTime, timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public class Gyroscope
    {
        public bool enabled;
        /// <summary>The device held up, facing the scene, as a game starts.</summary>
        public Quaternion attitude = Upright;
        internal static readonly Quaternion Upright = Quaternion.Euler(90, 0, 0);
        public Vector3 rotationRate, rotationRateUnbiased, gravity = new Vector3(0, -1, 0), userAcceleration;
        public float updateInterval;
    }

    /// <summary>Input as the host feeds it: the mouse, keys pressed this frame, the gyro.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly Gyroscope gyro = new Gyroscope();
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        static Collider hover;

        public static bool GetMouseButton(int b) => held[b];
        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        /// <summary>
        /// Key adds only to keysDown, which EndFrame clears, and nothing in this stub fills
        /// keysHeld. So GetKey is true only in the frame Key was called, unlike Unity, which
        /// reports a key for as long as it is held.
        /// </summary>
        public static bool GetKey(KeyCode k) => keysHeld.Contains(k) || keysDown.Contains(k);
        /// <summary>
        /// Only the name "Fire1" is known here, read from mouse button 0, and every other name
        /// gives false. Unity instead reads buttons from the project's input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Fire1" && down[0];
        public static bool GetButton(string button) => button == "Fire1" && held[0];

        // Host side.
        public static void Press(int button = 0) { held[button] = true; down[button] = true; }
        public static void Release(int button = 0) { held[button] = false; up[button] = true; }
        public static void Key(KeyCode k) => keysDown.Add(k);
        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            keysDown.Clear();
        }
        internal static void Reset()
        {
            EndFrame(); Array.Clear(held, 0, 3);
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            gyro.enabled = false; gyro.attitude = Gyroscope.Upright;
        }

        // OnMouseDown / OnMouseEnter / OnMouseExit to the collider under the mouse.
        internal static void MouseEvents()
        {
            var cam = Camera.main;
            Collider over = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out var hit)) over = hit.collider;
            if (over != hover)
            {
                if (hover != null && hover) Send(hover, "OnMouseExit");
                hover = over;
                if (over != null) Send(over, "OnMouseEnter");
            }
            if (over != null && down[0]) Send(over, "OnMouseDown");
            if (over != null && up[0]) Send(over, "OnMouseUp");
        }
        static void Send(Collider c, string msg)
        {
            foreach (var mb in c.gameObject.components.OfType<MonoBehaviour>().ToList()) if (mb.enabled) Host.Call(mb, msg, null);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Output.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Host.Output.WriteLine(message);
        public static void LogError(object message) => Host.Output.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Host.LogException(e);
        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float duration = 0) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c = default, float duration = 0) { }
    }

    /// <summary>Kept in memory and saved to the file that <see cref="FilePath"/> names, as a device keeps them.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (FilePath != null && File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                return values;
            }
        }
        /// <summary>Drops what is in memory so the next read loads the file again (the host changes the file).</summary>
        public static void Reload() => values = null;
        public static Dictionary<string, string> All => new Dictionary<string, string>(Values);

        /// <summary>
        /// Each Set writes the whole file at once, whereas Unity writes prefs to disk on Save or
        /// when the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : def;
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            if (FilePath != null) File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsWebPlayer = 3, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static bool runInBackground, isPlaying = true;
        public static string persistentDataPath = Path.GetTempPath(), streamingAssetsPath = "", dataPath = "";
        public static void Quit() => Host.Quit();
    }

    public class AsyncOperation : CustomYieldInstruction
    {
        internal Func<float> progressOf = () => 1;
        public float progress => progressOf();
        public bool isDone => progress >= 1;
        public bool allowSceneActivation = true;
        public int priority;
        public override bool keepWaiting => !isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public int buildIndex;
        public string name;
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        internal static Scene current;
        public static Scene GetActiveScene() => current;
        public static int sceneCountInBuildSettings => Host.scenes.Count;
        public static void LoadScene(string name) => Host.pendingLoad = (-1, name);
        public static void LoadScene(int index) => Host.pendingLoad = (index, null);
        /// <summary>
        /// The mode is ignored, so an Additive load replaces the scene like Single, unlike Unity,
        /// which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => LoadScene(name);

        // Progress runs to 0.9 over a few frames, then the scene loads at the end of a frame and the operation is done.
        public static AsyncOperation LoadSceneAsync(string name) => Async(() => LoadScene(name));
        public static AsyncOperation LoadSceneAsync(int index) => Async(() => LoadScene(index));
        static AsyncOperation Async(Action load)
        {
            int start = Time.frameCount;
            var op = new AsyncOperation();
            bool loaded = false;
            op.progressOf = () =>
            {
                float p = Math.Min(0.9f, (Time.frameCount - start) * 0.1f);
                if (p >= 0.9f && op.allowSceneActivation && !loaded) { loaded = true; load(); }
                return loaded && Host.pendingLoad == null ? 1 : p;
            };
            Host.asyncLoads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready = true;
    }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing and returns an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public struct Hash128
    {
        readonly string hash;
        public Hash128(string hash) { this.hash = hash; }
        public static Hash128 Parse(string hash) => new Hash128(hash);
        public bool isValid => !string.IsNullOrEmpty(hash);
        public override string ToString() => hash ?? "";
    }

    /// <summary>A real HTTP GET, done when it is constructed (the frame waits for it).</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        public string url { get; }
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone => true;
        public float progress => 1;
        public override bool keepWaiting => false;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using var response = http.GetAsync(url).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                else bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }
        /// <summary>
        /// Every overload ignores the version, hash and crc and downloads again each time, with no
        /// cache, unlike Unity, which reuses a cached bundle.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) => new WWW(url);

        public AssetBundle assetBundle => error != null ? null : bundle ??= new AssetBundle(url, text);
        public AudioClip GetAudioClip() => GetAudioClip(true);
        public AudioClip GetAudioClip(bool threeD) => new AudioClip { name = Path.GetFileNameWithoutExtension(url) };
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD);
        /// <summary>
        /// Gives a new blank 2x2 texture and does not decode the downloaded bytes, unlike Unity,
        /// which loads the image data.
        /// </summary>
        public Texture2D texture => new Texture2D(2, 2);
        public void Dispose() { }
    }

    /// <summary>The stand-in bundle format: plain text. A manifest bundle lists "NAME HASH [DEPENDENCY ...]"
    /// a line; any other bundle lists the names of the prefabs it holds, which the host registered.</summary>
    public class AssetBundle : Object
    {
        readonly string[] lines;
        public AssetBundle(string url, string text)
        {
            name = Path.GetFileName(url.Split('?')[0]);
            lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        }
        public Object mainAsset => lines.Length > 0 ? LoadAsset(lines[0]) : null;
        public Object LoadAsset(string assetName) => LoadAsset(assetName, typeof(GameObject));
        public T LoadAsset<T>(string assetName) where T : Object => LoadAsset(assetName, typeof(T)) as T;
        public Object LoadAsset(string assetName, Type type)
        {
            if (type == typeof(AssetBundleManifest))
                return assetName == "AssetBundleManifest" ? new AssetBundleManifest(lines) : null;
            if (!lines.Any(l => l.Equals(assetName, StringComparison.OrdinalIgnoreCase))) return null;
            if (type == typeof(AudioClip)) return new AudioClip { name = assetName };
            return Host.prefabs.FirstOrDefault(p => p.Key.Equals(assetName, StringComparison.OrdinalIgnoreCase)).Value;
        }
        public AssetBundleRequest LoadAssetAsync(string assetName, Type type) => new AssetBundleRequest { asset = LoadAsset(assetName, type) };
        public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object => LoadAssetAsync(assetName, typeof(T));
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> bundles = new Dictionary<string, string[]>();
        public AssetBundleManifest() { }
        internal AssetBundleManifest(IEnumerable<string> lines)
        {
            foreach (var l in lines) bundles[l.Split(' ')[0]] = l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
        }
        public string[] GetAllAssetBundles() => bundles.Keys.ToArray();
        public Hash128 GetAssetBundleHash(string bundle) => bundles.TryGetValue(bundle, out var b) && b.Length > 0 ? new Hash128(b[0]) : default;
        public string[] GetAllDependencies(string bundle) => bundles.TryGetValue(bundle, out var b) ? b.Skip(1).ToArray() : new string[0];
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) => Host.Android(methodName, args);
        public T Call<T>(string methodName, params object[] args)
        {
            var r = Host.Android(methodName, args);
            return r == null ? default : r is T t ? t : (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Any field name gives a new activity object when an AndroidJavaObject is asked for, and
        /// default for every other type. The constructor ignores its class name and arguments.
        /// </summary>
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("activity") : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
