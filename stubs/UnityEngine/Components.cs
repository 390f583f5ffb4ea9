// Stand-in for the Unity engine: renderers, materials, textures, sprites, Animator (parameters and
// the animation events the host configures), Animation, audio, particles, lines, and the
// UnityEngine.UI widgets: plain state, no drawing or sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Gives a new Shader carrying whatever name is asked for; Unity's Shader.Find gives null
        /// when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Material() { }
        public Material(Material m) { color = m.color; mainTexture = m.mainTexture; shader = m.shader; name = m.name; }
        public Material(Shader s) { shader = s; }
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D() : this(2, 2) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
    }
    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; } }
        // As in Unity, material/materials give this renderer its own copies on first use (a clone
        // of a prefab then no longer shares them with the prefab or its other clones).
        [NonSerialized] bool ownMaterials;
        void OwnMaterials() { if (!ownMaterials) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); ownMaterials = true; } }
        public Material material { get { OwnMaterials(); return sharedMaterial; } set { ownMaterials = true; sharedMaterial = value; } }
        public Material[] materials { get { OwnMaterials(); return sharedMaterials; } set { ownMaterials = true; sharedMaterials = value; } }
        /// <summary>
        /// Only checks the enabled flag and the object's active state, whereas Unity's isVisible is
        /// true only while some camera actually renders this renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// A box centred on the position whose size is the world scale, not the mesh's extent as in
        /// Unity; a unit-scale object at the origin gives bounds from -0.5 to 0.5 on each axis
        /// whatever its mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public bool useWorldSpace = true;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying, loop = true, playOnAwake = true;
        public float duration = 5, startDelay, startLifetime = 5, startSpeed = 5, startSize = 1;
        public Color startColor = Color.white;
        public bool isStopped => !isPlaying;
        public void Play() => Play(true);
        /// <summary>
        /// withChildren is ignored and child systems are not started, unlike Unity; nothing is
        /// emitted either way, only isPlaying changes.
        /// </summary>
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Clear() { }
    }


    public class AudioClip : Object { public float length = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true, mute;
        public float volume = 1, pitch = 1, time;
        bool? playing;
        /// <summary>A source that plays on awake with a clip is playing from the start, as in Unity.</summary>
        public bool isPlaying { get => playing ?? (playOnAwake && clip != null && enabled); private set => playing = value; }
        /// <summary>The clips this source has played, the last one last (the host's record of sound).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = true; played.Add(clip); }
        /// <summary>
        /// The delay is ignored and playback counts as started at once, whereas Unity waits that
        /// many samples before playing.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => played.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => played.Add(c);
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }


    /// <summary>An animation event of the host's clips: when the parameter (trigger or bool set
    /// true; null for the entry state, when the Animator starts) has been set, after the delay, the
    /// method is sent to the Animator's GameObject.</summary>
    public class AnimationEvent
    {
        public string parameter, functionName;
        public float time;
        public string stringParameter;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public bool applyRootMotion;
        /// <summary>The clips' events, set by the host.</summary>
        public List<AnimationEvent> events = new List<AnimationEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly List<(float at, AnimationEvent e)> due = new List<(float, AnimationEvent)>();
        bool entered;

        public Animator AddEvent(string parameter, float delay, string method, string arg = null)
        {
            events.Add(new AnimationEvent { parameter = parameter, time = delay, functionName = method, stringParameter = arg });
            return this;
        }
        public IEnumerable<string> Parameters => parameters.Keys;

        void Fire(string parameter)
        {
            foreach (var e in events.Where(e => e.parameter == parameter))
                due.Add((Time.time + e.time, e));
        }
        public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
        public void SetBool(string name, bool v)
        {
            bool was = GetBool(name);
            parameters[name] = v;
            if (v && !was) Fire(name);
        }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void Play(string state) { parameters["state"] = state; Fire(state); }
        /// <summary>
        /// The layer and normalizedTime are ignored in this stub, unlike Unity, which uses them to
        /// pick the layer and the start point of the state.
        /// </summary>
        public void Play(string state, int layer) => Play(state);
        public void Play(string state, int layer, float normalizedTime) => Play(state);

        internal static void Tick()
        {
            foreach (var a in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
            {
                if (a.destroyed) continue;
                if (!a.entered) { a.entered = true; a.Fire(null); }
                if (!a.enabled) continue;
                foreach (var d in a.due.Where(d => d.at <= Time.time).ToList())
                {
                    a.due.Remove(d);
                    if (!a.destroyed && a.gameObject.activeInHierarchy)
                        a.gameObject.SendMessage(d.e.functionName, d.e.stringParameter, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        public string lastPlayed;
        public bool isPlaying => lastPlayed != null;
        /// <summary>
        /// Always returns true and records the name, and isPlaying stays true until Stop; in Unity
        /// Play returns false for a clip the component lacks, and isPlaying turns false when a
        /// non-looping clip ends.
        /// </summary>
        public bool Play(string name) { lastPlayed = name; return true; }
        public void Stop() => lastPlayed = null;
    }

    public class Canvas : Behaviour { public Camera worldCamera; }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action a) => calls.Add(a);
        public void RemoveListener(Action a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        public bool raycastTarget = true;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite, overrideSprite;
        float fill = 1;
        /// <summary>Kept within 0..1, as Unity clamps it.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public Type type;
    }
    public class RawImage : Graphic { public Texture texture; }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float v;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }
}
