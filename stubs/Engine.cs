// Part of the Unity engine stand-in: what Unity itself does around the scripts, for host/ and the tests.
// Scenes and prefabs are registered as code, frames are run on request, and the life cycle calls the
// scripts' Awake, OnEnable, Start, Update, Invoke and coroutines by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<string> log = new List<string>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> built = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int building;
        internal static string sceneName, pendingScene;
        internal static AsyncOperation pendingLoad;
        internal static bool quit;

        /// <summary>Starts a game as Unity enters play: the scripts' static fields and the stand-ins' state start fresh.</summary>
        internal static void Reset(Assembly scripts)
        {
            foreach (var f in scripts.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (var list in new IList[] { roots, built, destroyQueue, coroutines, invokes, log }) list.Clear();
            scenes.Clear();
            assets.Clear();
            PlayerPrefs.values.Clear();
            LeanTween.tweens.Clear();
            Advertisements.Advertisement.initialized = Advertisements.Advertisement.noFill = false;
            ChartboostSDK.Chartboost.noFill = false;
            ChartboostSDK.Chartboost.didCompleteRewardedVideo = null;
            AppStore.paid = false;
            Random.random = new System.Random(0);
            Time.timeScale = 1;
            Time.time = Time.realtime = Time.frameCount = 0;
            building = 0;
            sceneName = pendingScene = null;
            pendingLoad = null;
            quit = false;
        }

        internal static void Write(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        internal static void Error(Exception e) => Write("Error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        /// <summary>Builds objects as a scene file would: Awake and OnEnable come once all of them stand.</summary>
        internal static void Build(Action build)
        {
            building++;
            build();
            building--;
            var made = built.ToList();
            built.Clear();
            foreach (var m in made.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())) Wake(m);
        }

        /// <summary>Keeps a built object out of the scene, for Resources.Load and Instantiate.</summary>
        internal static void Asset(string path, GameObject prefab)
        {
            roots.Remove(prefab);
            prefab.inScene = false;
            assets[path] = prefab;
        }

        internal static void LoadScene(string name)
        {
            foreach (var g in roots.Where(g => !g.kept).ToList()) Kill(g);
            sceneName = name;
            Write("Scene loaded: " + name);
            // A name with no registered scene still unloads the current scene and leaves it empty.
            // Unity instead logs an error and keeps the loaded scene.
            if (scenes.TryGetValue(name, out var build)) Build(build);
            else Write("No scene named " + name + ": it is empty");
        }

        /// <summary>Runs one frame; true when it ended by loading a scene.</summary>
        internal static bool Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += seconds;
            // Bodies that are not kinematic only drift by velocity times the scaled frame time,
            // once per frame. Unlike Unity's physics, there is no gravity, force, drag, collision
            // or fixed time step.
            foreach (var body in ActiveObjects().SelectMany(g => g.GetComponents<Rigidbody>()).Where(b => !b.isKinematic))
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            var behaviours = ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in behaviours.Where(Live)) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && !(c.owner && c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && c.Ready) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            LeanTween.Step(Time.deltaTime);
            Flush();
            if (pendingScene != null)
            {
                string name = pendingScene;
                var op = pendingLoad;
                pendingScene = null;
                LoadScene(name);
                op.isDone = true;
                op.progress = 1;
                Flush();
                return true;
            }
            return false;
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Flush()
        {
            foreach (var o in destroyQueue.ToList())
            {
                if (o is GameObject g) Kill(g);
                else if (o is Component c && c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            destroyQueue.Clear();
        }

        static void Kill(GameObject g)
        {
            if (!g) return;
            if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
            // Objects here, like components removed in Flush, are only marked destroyed. No
            // OnDisable or OnDestroy is called, unlike Unity, which calls both on the behaviours
            // being destroyed.
            foreach (var o in Tree(g).SelectMany(x => x.components.Prepend<Object>(x))) o.destroyed = true;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        internal static IEnumerable<GameObject> ActiveObjects() =>
            roots.ToList().SelectMany(Tree).Where(g => g.activeInHierarchy);

        /// <summary>Awake (once) and OnEnable for the active behaviours of an object that enters or is activated.</summary>
        internal static void Awaken(GameObject g)
        {
            foreach (var m in Tree(g).Where(x => x.activeInHierarchy).SelectMany(x => x.GetComponents<MonoBehaviour>()).ToList())
                if (m.gameObject.activeInHierarchy) Wake(m);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabled && m) Call(m, "OnEnable");
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out var found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        internal static object Call(object target, string name) => Method(target.GetType(), name, 0) is MethodInfo m ? Call(target, m, null) : null;

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
                return null;
            }
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, layer = source.layer, activeSelf_ = source.activeSelf_ };
            var t = copy.transform;
            (t.localPosition, t.localRotation, t.localScale) = (source.transform.localPosition, source.transform.localRotation, source.transform.localScale);
            map[source] = copy;
            map[source.transform] = t;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform) Clone(child.gameObject, map).transform.SetParent(t, false);
            return copy;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]), pointing references inside the copy at their copies.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            object Remap(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    var value = f.GetValue(from);
                    if (value is Array a)
                    {
                        var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i)), i);
                        value = copy;
                    }
                    // References to engine objects are pointed at their copies. Other reference
                    // values, such as instances of serializable classes and lists, stay shared
                    // between the original and the copy, unlike Unity's Instantiate, which gives
                    // the copy its own.
                    f.SetValue(to, Remap(value));
                }
        }
    }
}
