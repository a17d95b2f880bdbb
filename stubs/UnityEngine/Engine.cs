// Stand-in for the Unity engine's services and built-in components that the scripts call: time,
// input, the screen, the application, logging, resources, audio, animators, renderers, the camera,
// particles and 2D colliders. Art and sound are not in this source: resources are blank
// placeholders and every clip and animation state lasts Host.ClipLength seconds.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Host.time;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition => Host.Pointer;
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Host.buttonUp;
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and internal here, while Unity's Screen.width and Screen.height are public and
        /// follow the real window.
        /// </summary>
        internal const int width = 1280, height = 720;
        public static int sleepTimeout { get; set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>A writable folder; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "StudyMath-persistent");
        /// <summary>The StreamingAssets folder copied beside the program.</summary>
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Settable so the host can take the network away; in Unity this property is read-only.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only raises a flag, which stops Host.Run and Host.RunUntil; Unity closes the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.Add(message?.ToString() ?? "Null");
    }

    public static class Resources
    {
        /// <summary>Every path under Resources is a sound here: a blank clip named after the path's last part.</summary>
        public static Object Load(string path) => new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = Host.ClipLength;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float started;

        /// <summary>True for the clip's length of game time after Play, unless looping or stopped.</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time < started + clip.length - 1e-5f);

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            started = Time.time;
            Host.Played.Add(clip.name);
        }

        public void Stop() => playing = false;
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    /// <summary>An animator with no controller: it keeps its parameters, and every state lasts Host.ClipLength.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        [NonSerialized] readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        /// <summary>
        /// The trigger stays set because no transition ever consumes it here; in Unity a transition
        /// that fires on a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        public void SetBool(int id, bool value) => parameters[id] = value;
        /// <summary>A set trigger or bool reads true.</summary>
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out bool v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = Host.ClipLength };
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are dropped; the sprite keeps only its texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> positions = new List<Vector3>();
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get => positions.Count;
            set
            {
                if (value < positions.Count) positions.RemoveRange(value, positions.Count - value);
                while (positions.Count < value) positions.Add(Vector3.zero);
            }
        }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < newPositions.Length && i < positions.Count; i++) positions[i] = newPositions[i];
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    /// <summary>An orthographic camera over a 1280 x 720 screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    // The first enabled camera on an active object in the host's list is taken,
                    // whatever its tag; Unity's Camera.main looks for the MainCamera tag.
                    if (c != null && c.enabled && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                at.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, at.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            return new Vector3(((p.x - at.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - at.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - at.z);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction: the enabled collider on an active object that holds the point,
        /// the nearest to the camera first and, at the same depth, the newest.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D best = null;
            // The direction is never read, so even a nonzero one only tests the origin point,
            // where Unity casts a ray along it.
            foreach (Collider2D c in Host.Colliders())
                if (c.Contains(origin) && (best == null || c.transform.position.z <= best.transform.position.z)) best = c;
            return new RaycastHit2D { collider = best };
        }
    }

    /// <summary>Colliders in world space; a box or polygon is treated as an axis-aligned box.</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center
        {
            get
            {
                // Rotation is ignored: the offset is only scaled, while Unity also rotates it with
                // the object.
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }
        /// <summary>Unscaled box size; a polygon is a unit box.</summary>
        internal virtual Vector2 Size => new Vector2(1, 1);
        internal Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(Size.x * s.x) / 2, Math.Abs(Size.y * s.y) / 2);
            }
        }
        internal virtual float Radius => -1;

        internal bool Contains(Vector2 p)
        {
            Vector2 d = p - Center;
            if (Radius >= 0) return d.magnitude <= Radius;
            return Math.Abs(d.x) <= HalfSize.x && Math.Abs(d.y) <= HalfSize.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (Radius >= 0 && other.Radius >= 0) return (Center - other.Center).magnitude <= Radius + other.Radius;
            if (Radius >= 0) return other.Overlaps(this);
            Vector2 d = other.Center - Center, h = HalfSize;
            if (other.Radius >= 0)
            {
                float cx = Math.Max(-h.x, Math.Min(h.x, d.x)), cy = Math.Max(-h.y, Math.Min(h.y, d.y));
                return (d - new Vector2(cx, cy)).magnitude <= other.Radius;
            }
            return Math.Abs(d.x) <= h.x + other.HalfSize.x && Math.Abs(d.y) <= h.y + other.HalfSize.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class PolygonCollider2D : Collider2D { }
}
