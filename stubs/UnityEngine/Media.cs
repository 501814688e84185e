// Stand-in for the Unity 4 engine (not Unity's code): animation, audio and rendering data. Nothing
// is drawn or heard: clips and sounds are recorded, and each sound played is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference r) { return (object)r != null; }
    }

    public sealed class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public sealed class AnimationState : TrackedReference
    {
        public string name;
        public int layer;
        public WrapMode wrapMode;
        public float speed = 1;
        public float time;
        public float length;
        public bool enabled;
        internal double startedAt;
    }

    /// <summary>Records which clips play: a clip plays until it ends (wrap mode Once) or another clip
    /// of its layer starts; the current clip is the playing one on the highest layer.</summary>
    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] Dictionary<string, AnimationState> states;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips = clips.Where(c => c.name != newName).Append(new AnimationClip(newName, clip.length)).ToArray();
            states = null;
        }
        Dictionary<string, AnimationState> States
        {
            get { return states ?? (states = clips.ToDictionary(c => c.name, c => new AnimationState { name = c.name, length = c.length })); }
        }
        public AnimationState this[string name]
        {
            get { return name != null && States.TryGetValue(name, out AnimationState s) ? s : null; }
        }
        bool Loops(AnimationState s) { return (s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode) != WrapMode.Once; }
        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            if (s == null || !s.enabled) return false;
            return Loops(s) || (Time.timeAsDouble - s.startedAt) * Math.Abs(s.speed) < s.length;
        }
        public string current
        {
            get
            {
                return States.Values.Where(s => IsPlaying(s.name)).OrderByDescending(s => s.layer).ThenByDescending(s => s.startedAt).FirstOrDefault()?.name;
            }
        }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            if (IsPlaying(name) && Loops(s)) return true;
            foreach (AnimationState other in States.Values) if (other.layer == s.layer) other.enabled = false;
            s.enabled = true; s.startedAt = Time.timeAsDouble;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// Both CrossFade overloads switch clips at once and ignore fadeLength, where Unity blends
        /// the clips over the fade time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        /// <summary>
        /// Starts the clip now, ignores the queue mode and returns the clip's own state. Unity
        /// waits for the other clips to finish and returns a new queued copy of the state.
        /// </summary>
        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
        {
            Play(name);
            return this[name];
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1;
        /// <summary>Kept within 0..1, as Unity does.</summary>
        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public float pitch = 1;
        public bool loop;
        public int priority = 128;
        public bool ignoreListenerVolume;
        public bool playOnAwake;
        [NonSerialized] double startedAt = double.NegativeInfinity;
        [NonSerialized] bool playing;

        /// <summary>
        /// Pitch is ignored, so a clip counts as playing for exactly its length in seconds, where
        /// in Unity a higher pitch ends it sooner.
        /// </summary>
        public bool isPlaying { get { return playing && clip && (loop || Time.timeAsDouble - startedAt < clip.length); } }
        public void Play()
        {
            if (!clip) return;
            playing = true; startedAt = Time.timeAsDouble;
            Announce(clip, gameObject);
        }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) Announce(clip, gameObject); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
        /// <summary>
        /// Only announces the sound, where Unity creates a temporary object named One shot audio at
        /// the position to play it.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip) Announce(clip, null); }
        internal static void Announce(AudioClip clip, GameObject source)
        {
            Host.Log.WriteLine("sound " + clip.name + " (" + (source ? source.name : "One shot audio") + ")");
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get { return Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            if (Math.Abs(local.z) < 1e-6f) local.z = 1e-6f;
            return new Vector3(Screen.width / 2f + local.x * f / local.z, Screen.height / 2f + local.y * f / local.z, local.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The string becomes only the name, where Unity compiles it as shader source.
        /// </summary>
        public Material(string contents) { name = contents; }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset;
        }
        /// <summary>
        /// Stores only _MainTex and drops offsets for other texture properties, where Unity keeps
        /// one offset per property.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
        public void SetColor(string propertyName, Color color) { if (propertyName == "_Color" || propertyName == "_TintColor") this.color = color; }
        public override string ToString() { return name + " offset " + mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        /// <summary>Like Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (instance == null && sharedMaterial != null) instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        /// <summary>
        /// An index past the end grows the array here, where Unity reports an out-of-bounds error
        /// instead.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public sealed class MovieTexture : Texture
    {
        public float duration { get; private set; }
        double startedAt;
        bool playing;
        /// <summary>Stand-in only: a movie of the given length with no frames.</summary>
        public MovieTexture(string name, float duration) { this.name = name; this.duration = duration; width = 1280; height = 720; }
        public void Play() { playing = true; startedAt = Time.timeAsDouble; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && Time.timeAsDouble - startedAt < duration; } }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material("Font Material")); }
            set { instance = value; }
        }
    }

    public sealed class GUISkin : Object { }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyle(string styleName) { name = styleName; }
        public static implicit operator GUIStyle(string str) { return new GUIStyle(str); }
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static int vSyncCount;
        public static int antiAliasing;
        public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
        public static int qualityLevel = 3;
        public static int GetQualityLevel() { return qualityLevel; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
