// The host's part: starts the game as the Android/iOS host app would, with the asset server
// stand-in running, runs frames at 30 per second of game time and takes typed commands (see the
// README). Each command is followed by one frame; `wait` runs that much game time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Player drives the game through Host: the constructor resets Host and wires its output and
/// callbacks, Start loads the first scene, Do turns one typed line into input or calls followed
/// usually by one frame, and Dispose stops the asset server.
/// </summary>
public class Player : IDisposable
{
    /// <summary>The stand-in asset server's address, given to the download scripts by the scenes.</summary>
    public static string ServerAddress;
    /// <summary>
    /// Set only by the Host.Quit callback; Main stops reading commands once it is true.
    /// </summary>
    public bool Quit { get; private set; }
    /// <summary>
    /// Created in the constructor and stopped in Dispose; its Address is copied into the static
    /// ServerAddress, so the most recently constructed Player's server is the one new scenes use.
    /// </summary>
    readonly AssetServer server;
    /// <summary>
    /// Static because NativeLibrary.SetDllImportResolver throws InvalidOperationException if the
    /// assembly already has a resolver, so a second Player in the same process must skip it.
    /// </summary>
    static bool resolverInstalled;

    /// <param name="prefsFile">The device's PlayerPrefs file (a new file is a new device).</param>
    public Player(TextWriter output, string prefsFile)
    {
        // Host is reset before anything is assigned to it, so the output and callbacks assigned
        // below are the last values written.
        Host.Reset();
        Host.Output = output;
        // Prints "quit" and raises Quit; the command in progress still finishes before Main's loop
        // checks the flag.
        Host.Quit = () => { output.WriteLine("quit"); Quit = true; };
        // Each Android host call is logged with its arguments in invariant format, and the first
        // argument is returned, or null if there is none: method "m" with arguments 1.5 and "x"
        // prints "android: m(1.5, x)" and returns 1.5.
        Host.Android = (method, args) =>
        {
            output.WriteLine("android: " + method + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
            return args.FirstOrDefault();
        };
        // The path must be set before Reload so the values loaded come from this device's file.
        PlayerPrefs.FilePath = prefsFile;
        PlayerPrefs.Reload();
        // First throws InvalidOperationException when the assembly has no "AssetRoot" metadata, so
        // the constructor fails before a server starts.
        var root = typeof(Player).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "AssetRoot").Value;
        server = new AssetServer(root);
        // Scene builders read ServerAddress when they run, so it is set before any scene can load.
        ServerAddress = server.Address;
        // Only the name "__Internal" is mapped, to libios.so beside the app; returning IntPtr.Zero
        // for any other name leaves it to the default lookup.
        if (!resolverInstalled)
        {
            // GameManager's [DllImport("__Internal")] functions reach the iOS host stand-in.
            NativeLibrary.SetDllImportResolver(typeof(GameManager).Assembly, (name, asm, path) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libios.so")) : IntPtr.Zero);
            resolverInstalled = true;
        }
        Scenes.Register();
    }

    /// <summary>
    /// A numeric argument loads by build index, anything else by scene name, so "0" opens scene 0;
    /// one frame then runs so the scene's first update happens before any command.
    /// </summary>
    public void Start(string scene)
    {
        if (int.TryParse(scene, out int index)) Host.LoadScene(index); else Host.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>
    /// Returns the first active object in Host.SceneObjects order whose name begins with the
    /// prefix, or null; inactive objects never match.
    /// </summary>
    public static GameObject FindActive(string prefix) =>
        Host.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.name.StartsWith(prefix));

    /// <summary>Runs one typed command.</summary>
    public void Do(string line)
    {
        // Empty entries are dropped, so "  send  Menu Go " becomes ["send", "Menu", "Go"].
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (words.Length == 0) return;
        // Returns null for a missing word, so "gun" alone passes null to the receiver.
        string arg(int i) => words.Length > i ? words[i] : null;
        // Commands that return skip the frame at the end; those that break get one frame after
        // them.
        switch (words[0])
        {
            // words[1] and words[2] are required; a missing one throws IndexOutOfRangeException,
            // which Main reports as "error: ...".
            case "send":
                // UnitySendMessage, and a UI button calling a script method (inactive objects too):
                // an object by its name, else the first object holding a script of that name.
                var target = GameObject.Find(words[1]) ?? Host.SceneObjects.FirstOrDefault(g => g.name == words[1])
                    ?? Host.SceneObjects.FirstOrDefault(g => g.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name == words[1]));
                if (target == null) { Host.Output.WriteLine("no object " + words[1]); return; }
                // ToList makes every script on the object receive the call before Contains runs,
                // and all words after the method name are joined with single spaces into one
                // argument; the warning prints only when no script reports the method.
                if (!target.GetComponents<MonoBehaviour>().Select(mb => Host.Call(mb, words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null)).ToList().Contains(true))
                    Host.Output.WriteLine("no script on " + target.name + " has a method " + words[2]);
                break;
            case "gun":
                var gun = Object.FindObjectOfType<ReciveBluetooth>();
                if (gun == null) { Host.Output.WriteLine("no gun receiver in this scene"); return; }
                // Only the first word after "gun" is passed to the receiver's eee.
                Host.Call(gun, "eee", arg(1));
                break;
            case "click":
                // Both coordinates are needed; with fewer, the click goes to the screen centre.
                if (words.Length > 2) Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                else Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
                // The press is held through exactly one frame, and the release takes effect in the
                // frame after the break.
                Input.Press();
                Host.Frame();
                Input.Release();
                break;
            // These change the button state and then get the usual frame, so "press" and "release"
            // can bracket several commands.
            case "press": Input.Press(); break;
            case "release": Input.Release(); break;
            // The key name is parsed case-insensitively; an unknown name throws ArgumentException.
            case "key": Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
            case "aim":
                var aimed = FindActive(words[1]);
                if (aimed == null || Camera.main == null) { Host.Output.WriteLine("nothing to aim at: " + words[1]); return; }
                var from = Camera.main.transform.rotation;
                Camera.main.transform.LookAt(aimed.transform.position);
                // A camera that follows the gyro turns because the device does: the gyro turns by
                // the same turn, seen in its right-handed frame.
                if (Camera.main.GetComponent<FruitGyroController>() is { enabled: true })
                {
                    // The turn is the new rotation relative to the old one; negating x and y
                    // mirrors it from Unity's left-handed frame, and multiplying on the right
                    // applies it in the gyro's own frame. A 90-degree yaw (0, 0.707, 0, 0.707)
                    // becomes (0, -0.707, 0, 0.707).
                    var turn = Quaternion.Inverse(from) * Camera.main.transform.rotation;
                    Input.gyro.attitude *= new Quaternion(-turn.x, -turn.y, turn.z, turn.w);
                }
                break;
            case "track":
                // Every marker, or the first one whose name starts with the name given.
                var markers = Object.FindObjectsOfType<Vuforia.TrackableBehaviour>();
                // Take(1) keeps only the first marker whose name matches, even when several match.
                if (words.Length > 2) markers = markers.Where(m => m.name.StartsWith(words[2])).Take(1).ToArray();
                if (markers.Length == 0) { Host.Output.WriteLine(words.Length > 2 ? "no marker " + words[2] : "no marker"); return; }
                // Any word other than "found" is treated as lost.
                var status = words[1] == "found" ? Vuforia.TrackableBehaviour.Status.TRACKED : Vuforia.TrackableBehaviour.Status.NOT_FOUND;
                foreach (var marker in markers) marker.OnTrackerUpdate(status);
                // The check runs only when a name was given; if the marker's status did not change
                // to the one sent, another image target kept tracking.
                if (words.Length > 2 && markers[0].CurrentStatus != status) Host.Output.WriteLine(markers[0].name + " not found: another image target is tracked");
                break;
            // Host.Run advances the game time itself, so no extra frame follows.
            case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
            case "show": if (words.Length > 1) ShowObject(words[1]); else Show(); return;
            case "prefs":
                // Keys are sorted ordinally, and each value is printed from its third character
                // on.
                foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key, StringComparer.Ordinal)) Host.Output.WriteLine(p.Key + " = " + p.Value.Substring(2));
                return;
            case "quit": Host.Quit(); return;
            default: Host.Output.WriteLine("unknown command: " + words[0]); return;
        }
        Host.Frame();
    }

    /// <summary>Prints the visible UI: labels and texts, fills, slider values, panel alpha.</summary>
    void Show()
    {
        // A disabled Canvas hides the texts and images under it.
        static bool Drawn(Behaviour b) => b.enabled && b.GetComponentInParent<Canvas>() is not { enabled: false };
        // The header shows the scene and game time, adding timeScale only when it is not 1.
        var o = Host.Output;
        o.WriteLine("[" + SceneManager.GetActiveScene().name + "] time " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + (Time.timeScale != 1 ? " timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) : ""));
        // ToList takes a snapshot of the active objects before printing.
        foreach (var g in Host.SceneObjects.Where(g => g.activeInHierarchy).ToList())
            foreach (var c in g.GetComponents<Component>())
                switch (c)
                {
                    // Each component matches at most one case. NGUI labels always print, with
                    // alpha only below 1, while UI Text prints only when Drawn.
                    case UILabel l: o.WriteLine($"  {g.name}: \"{l.text}\"" + (l.alpha < 1 ? $" alpha {l.alpha:F2}" : "")); break;
                    case UnityEngine.UI.Text t when Drawn(t): o.WriteLine($"  {g.name}: \"{t.text}\""); break;
                    // Textures and images print only when they are partly filled, faded or show a
                    // sprite; sliders always print, and panels only when faded.
                    case UITexture u when u.fillAmount < 1 || u.alpha < 1: o.WriteLine($"  {g.name} fill {u.fillAmount:F2}" + (u.alpha < 1 ? $" alpha {u.alpha:F2}" : "")); break;
                    case UnityEngine.UI.Image i when Drawn(i) && (i.fillAmount < 1 || i.sprite != null): o.WriteLine($"  {g.name}" + (i.sprite != null ? " sprite " + i.sprite.name : "") + (i.fillAmount < 1 ? $" fill {i.fillAmount:F2}" : "")); break;
                    case UISlider s: o.WriteLine($"  {g.name} value {s.value:F2}"); break;
                    case UnityEngine.UI.Slider s: o.WriteLine($"  {g.name} value {s.value:F2}"); break;
                    case UIPanel p when p.alpha < 1: o.WriteLine($"  {g.name} alpha {p.alpha:F2}"); break;
                }
    }

    /// <summary>Prints an object's pose and its components' public fields (an active object first).</summary>
    void ShowObject(string name)
    {
        // An active object is preferred; otherwise the first object of any state whose name starts
        // with the text is used.
        var g = FindActive(name) ?? Host.SceneObjects.FirstOrDefault(x => x.name.StartsWith(name));
        if (g == null) { Host.Output.WriteLine("no object " + name); return; }
        var t = g.transform;
        Host.Output.WriteLine($"{g.name}{(g.activeInHierarchy ? "" : " (inactive)")}: position {t.position} local {t.localPosition} rotation {t.eulerAngles} scale {t.localScale}");
        // Unity's == reports destroyed objects as null, and strings are excluded from the
        // collection case so they are not printed character by character.
        static string Value(object v) => v is Object o ? (o == null ? "null" : o.name) : v is System.Collections.IEnumerable e && v is not string
            ? "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]" : Convert.ToString(v, CultureInfo.InvariantCulture);
        // Transform is skipped because the pose line already covers it. Fields declared on
        // MonoBehaviour or its bases are left out, and null values fail every `is` test, so they
        // are dropped.
        foreach (var c in g.GetComponents<Component>().Where(c => c is not Transform))
            Host.Output.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => !f.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
                .Select(f => (f.Name, v: f.GetValue(c))).Where(f => f.v is ValueType or string or Object or System.Collections.IEnumerable)
                .Select(f => " " + f.Name + "=" + Value(f.v))));
    }

    public void Dispose() => server.Dispose();

    /// <summary>
    /// Output goes through an auto-flushing writer on the raw standard output, after Console.Out is
    /// flushed, so each line appears at once. The prefs file comes from PLAYER_PREFS or defaults to
    /// prefs.txt, and the scene from the first argument or "0".
    /// </summary>
    public static void Main(string[] args)
    {
        Console.Out.Flush();
        var stdout = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
        using var player = new Player(stdout, Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "prefs.txt");
        player.Start(args.Length > 0 ? args[0] : "0");
        string line;
        // The loop ends on quit or at end of input; an exception from one command is printed and
        // the loop continues.
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            try { player.Do(line); }
            catch (Exception e) { stdout.WriteLine("error: " + e.Message); }
        }
    }
}
