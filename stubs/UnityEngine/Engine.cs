// Stand-in for the Unity engine (UnityEngine): the frame loop the host runs, time, screen, camera,
// logging and the value types. Not a Unity API: PlayerLoop, which plays the player's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the lifecycle as Unity does: Awake when a component is added (for a prefab, after its
    /// tree is built), Start before its first Update, Update each frame on active components.
    /// </summary>
    public static class PlayerLoop
    {
        internal static List<Component> s_Components = new List<Component>();
        internal static int s_BuildDepth;
        private static List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();
        private static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Add(Component c)
        {
            s_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_PendingAwake.Add(mb);
                if (s_BuildDepth == 0)
                {
                    FlushAwake();
                }
            }
        }

        internal static void FlushAwake()
        {
            while (s_PendingAwake.Count > 0)
            {
                MonoBehaviour mb = s_PendingAwake[0];
                s_PendingAwake.RemoveAt(0);
                // Awake runs here even on an inactive object, unlike Unity, which waits until the
                // object is first activated.
                if (mb && !mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Call(mb, "Awake");
                }
            }
        }

        internal static void Remove(Component c)
        {
            if (s_Components.Remove(c) && c is MonoBehaviour)
            {
                Call(c, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        /// <summary>
        /// Calls the most derived method of that name, public or private, as Unity does.
        /// </summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            Type type = c.GetType();
            if (!s_Methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                s_Methods[(type, method)] = info;
            }
            if (info != null)
            {
                info.Invoke(c, args);
            }
        }

        private static MonoBehaviour[] Live()
        {
            return s_Components.OfType<MonoBehaviour>().ToArray();
        }

        /// <summary>
        /// Runs one frame of the given length in unscaled seconds.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            // The step length is used as given; Unity caps deltaTime at Time.maximumDeltaTime.
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            Time.time += Time.deltaTime;
            // Only Start and Update are called; Unity's frame also runs FixedUpdate and
            // LateUpdate.
            foreach (MonoBehaviour mb in Live())
            {
                if (mb && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    if (!mb.m_Started)
                    {
                        mb.m_Started = true;
                        Call(mb, "Start");
                    }
                    if (mb)
                    {
                        Call(mb, "Update");
                    }
                }
            }
        }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour mb in Live())
            {
                Call(mb, "OnApplicationPause", pause);
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live())
            {
                Call(mb, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// Destroys every object and resets time, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (Component c in s_Components.ToArray())
            {
                Remove(c);
            }
            s_PendingAwake.Clear();
            s_BuildDepth = 0;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static float unscaledTime;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub; Unity reports the real display.
        /// </summary>
        public static int width = 750;
        public static int height = 1334;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to the console instead of Unity's log.
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string persistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "save");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        /// <summary>
        /// Clear also stops the system here; Unity's Clear only removes particles and leaves
        /// isPlaying as it was.
        /// </summary>
        public void Clear() { isPlaying = false; }
        public void Play() { isPlaying = true; }
    }

    /// <summary>
    /// An orthographic camera: world units map to screen pixels around its position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // Unity also requires the camera to be enabled; this stub checks only the tag and
                // whether the object is active.
                return PlayerLoop.s_Components.OfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy);
            }
        }

        private float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z + c.z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistance)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistance ? target : current + d * (maxDistance / m);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
    }
}
