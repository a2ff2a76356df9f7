// Stand-in for the Unity engine (namespace UnityEngine): only the members the game's scripts call, plus the
// internal Engine class through which host/ does Unity's part (scenes, frames, life cycle). No rendering, no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !(bool)a || !(bool)b ? !(bool)a && !(bool)b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be passed. A component or any other object fails this cast,
            // unlike Unity, which clones a component's whole object and returns the copied
            // component.
            var copy = Engine.Clone((GameObject)(Object)original, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.Enter();
            if (Engine.building == 0) Engine.Awaken(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

        public static void DontDestroyOnLoad(Object o)
        {
            // A child marks its root object as kept. Unity keeps only root objects and warns when
            // given a child.
            var t = o is Component c ? c.transform : ((GameObject)o).transform;
            while (!(t.parent is null)) t = t.parent;
            t.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Engine.ActiveObjects().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, kept, inScene;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            Enter();
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        /// <summary>An object outside the scene, for Instantiate's copies.</summary>
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
        }

        internal void Enter()
        {
            inScene = true;
            Engine.roots.Add(this);
            if (Engine.building > 0) Engine.built.Add(this);
        }

        public bool activeInHierarchy => activeSelf_ && (transform.parent is null ? inScene : transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable on the object's behaviours, unlike Unity; only
        /// activation runs Awake and OnEnable here.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy && Engine.building == 0) Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object whatever its active state, then its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.activeInHierarchy ? child.gameObject.GetComponentInChildren<T>() : default;
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (Engine.building == 0 && activeInHierarchy && c is MonoBehaviour m) Engine.Wake(m);
            return c;
        }

        /// <summary>Calls the method on every component that has it; false when none has.</summary>
        public bool SendMessage(string methodName, object value = null)
        {
            // Unity's SendMessage returns nothing and by default logs an error when no component
            // has the method. Here a missing receiver is reported only through the returned bool.
            bool any = false;
            foreach (var c in components.ToArray())
            {
                var m = Engine.Method(c.GetType(), methodName, value == null ? 0 : 1);
                if (m == null) continue;
                any = true;
                var p = m.GetParameters();
                Engine.Call(c, m, p.Length == 0 ? null : new[] { value is string s && p[0].ParameterType != typeof(string) ? Convert.ChangeType(s, p[0].ParameterType) : value });
            }
            return any;
        }

        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabled_ = true;
        public bool enabled
        {
            get => enabled_;
            set
            {
                // Disabling never calls OnDisable here, unlike Unity. Only a false-to-true change
                // on an awoken behaviour of an active object calls OnEnable.
                bool was = enabled_;
                enabled_ = value;
                if (!was && value && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Engine.Call(m, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == (Object)this)) c.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (Object)this && i.method == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position ignores every parent's scale, in both getter and setter. In Unity, a
            // scaled parent also scales the child's offset.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation => parent is null ? localRotation : parent.rotation * localRotation;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            if (parent is null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
            parent = p;
            if (p is null) Engine.roots.Add(gameObject); else p.children.Add(this);
            // Only the world position is kept, so world rotation and scale change with the new
            // parent. Unity keeps all three when worldPositionStays is true.
            if (worldPositionStays) position = world;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    /// <summary>An axis-aligned box around its object's position, for rays; triggers are touched by the host.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            float near = 0, far = float.MaxValue;
            // The box is centred on the object's world position and ignores its rotation and
            // scale, unlike Unity's colliders, which follow the transform.
            var min = transform.position - size * 0.5f;
            var max = min + size;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                // Distances come in units of the direction's length, because direction is not
                // normalized. A direction of length 2 gives half the distance Unity would report,
                // and that smaller value is the one checked against maxDistance.
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
                if (near > far) return false;
            }
            // A ray starting inside a box hits it at distance 0, because near starts at 0. Unity's
            // raycasts do not detect colliders that contain the ray's origin.
            distance = near;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (var c in Engine.ActiveObjects().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()))
                if (c.Hit(origin, direction, out float d) && d <= maxDistance && (hitInfo.collider is null || d < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = d };
            return !(hitInfo.collider is null);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Makes no sound: a clip counts as playing from Play until Stop, a one-shot for a second.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        internal bool playing;
        internal AudioClip oneShot;
        internal float oneShotEnd;

        public bool isPlaying => playing || Time.realtime < oneShotEnd;
        public void Play() => playing = true;
        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip)
        {
            oneShot = clip;
            oneShotEnd = Time.realtime + 1;
        }
    }

    public class Animator : Behaviour { }

    public class Sprite : Object { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal float until;

        internal bool Ready => routine.Current switch
        {
            WaitForSeconds w => Time.time >= until,
            WaitForSecondsRealtime w => Time.realtime >= until,
            Coroutine c => c.done,
            _ => frame < Time.frameCount,
        };

        internal void Step()
        {
            frame = Time.frameCount;
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Engine.Error(e);
            }
            if (done) return;
            if (routine.Current is WaitForSeconds w) until = Time.time + w.seconds;
            if (routine.Current is WaitForSecondsRealtime r) until = Time.realtime + r.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        internal static float time, realtime;
        internal static int frameCount;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Rotates about z, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float deg, float ax, float ay, float az)
            {
                double h = deg * Math.PI / 360;
                float s = (float)Math.Sin(h);
                return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
            }
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2}, {w:F2})");
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        internal static System.Random random = new System.Random(0);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString());
        public static void LogError(object message) => Engine.Write("Error: " + message);
    }

    public static class Application
    {
        public static string identifier => "com.example.stuntcar";
        /// <summary>
        /// Only logs the address; no browser opens, as it would in Unity.
        /// </summary>
        public static void OpenURL(string url) => Engine.Write("OpenURL " + url);

        public static void Quit()
        {
            Engine.Write("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;

        internal static void Save(string path) => File.WriteAllLines(path, values.Select(p =>
            p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)));

        internal static void Load(string path)
        {
            if (!File.Exists(path)) return;
            foreach (var f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[1] == "f" ? float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture) : (object)f[2];
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.assets.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        /// <summary>
        /// Does nothing and returns nothing, unlike Unity, where it returns an AsyncOperation and
        /// unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            return Engine.pendingLoad = new AsyncOperation { progress = 0.9f };
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
