// Stand-in for the engine's host part, which the real engine does not expose: the frame loop, the
// lifecycle calls, blank placeholders for what scenes and prefabs would hold, copies, coroutines and
// scene loading. The player (player/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The root components each scene holds and the components each prefab holds, as the engine's
    /// scene and prefab files would give them.
    /// </summary>
    public class SceneList
    {
        internal readonly Dictionary<string, List<KeyValuePair<string, Type>>> scenes = new Dictionary<string, List<KeyValuePair<string, Type>>>();
        internal readonly Dictionary<string, List<KeyValuePair<string, Type>>> prefabs = new Dictionary<string, List<KeyValuePair<string, Type>>>();

        /// <summary>
        /// A root component of the scene, on an object of that name, else named after the component.
        /// </summary>
        public SceneList Scene(string scene, Type component, string objectName = null)
        {
            Add(scenes, scene, objectName ?? component.Name, component);
            return this;
        }

        /// <summary>
        /// A component of the prefab at that Resources path, on the child at childPath or on the root.
        /// </summary>
        public SceneList Prefab(string path, Type component, string childPath = null)
        {
            Add(prefabs, path, childPath, component);
            return this;
        }

        private static void Add(Dictionary<string, List<KeyValuePair<string, Type>>> map, string key, string name, Type type)
        {
            if (!map.TryGetValue(key, out var list))
            {
                map[key] = list = new List<KeyValuePair<string, Type>>();
            }
            list.Add(new KeyValuePair<string, Type>(name, type));
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static readonly Dictionary<IEnumerator, float> waits = new Dictionary<IEnumerator, float>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static LoopContext context = new LoopContext();
        private static string pendingScene;

        /// <summary>
        /// Per-frame work of the other stand-ins (tweens, delays); it gets the frame's delta.
        /// </summary>
        internal static event Action<float> Frame;
        internal static event Action Cleared;

        public static SceneList Scenes { get; set; } = new SceneList();
        public static bool HasQuit { get; private set; }
        internal static bool QuitRequested { get; set; }
        internal static bool BackKeyThisFrame { get; private set; }
        private static bool backKeyPending;

        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>
        /// Starts anew: no objects, time at zero, no pending work. The calling thread becomes the
        /// loop's thread.
        /// </summary>
        public static void Reset()
        {
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            waits.Clear();
            resources.Clear();
            pendingScene = null;
            HasQuit = false;
            QuitRequested = false;
            backKeyPending = false;
            Time.time = 0;
            Time.deltaTime = 0;
            context = new LoopContext();
            Cleared?.Invoke();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// The back key, seen by Input.GetKeyDown(KeyCode.Escape) during the next frame.
        /// </summary>
        public static void PressBackKey()
        {
            backKeyPending = true;
        }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Call(b, "OnApplicationPause", pause);
            }
        }

        public static void RunFrames(int count, float delta)
        {
            for (int i = 0; i < count && !HasQuit; i++)
            {
                RunFrame(delta);
            }
        }

        /// <summary>
        /// Runs frames of the given delta until the condition holds or the real time runs out.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float delta = 0.1f, double realSeconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(realSeconds);
            while (!condition())
            {
                if (HasQuit || DateTime.Now > end)
                {
                    return false;
                }
                RunFrame(delta);
                Thread.Sleep(1);
            }
            return true;
        }

        public static void RunFrame(float delta)
        {
            if (HasQuit)
            {
                return;
            }
            SynchronizationContext.SetSynchronizationContext(context);
            Time.deltaTime = delta;
            Time.time += delta;
            BackKeyThisFrame = backKeyPending;
            backKeyPending = false;
            LoadPendingScene();
            ProcessDestroys();
            context.Pump();
            RunStarts();
            // Update is the only per-frame message sent to behaviours. Unity also calls
            // FixedUpdate and LateUpdate, which this loop never calls.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.isActiveAndEnabled && !pendingStart.Contains(b))
                {
                    Call(b, "Update");
                }
            }
            RunCoroutines();
            Frame?.Invoke(delta);
            context.Pump();
            ProcessDestroys();
            BackKeyThisFrame = false;
            if (QuitRequested)
            {
                Quit();
            }
        }

        private static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Call(b, "OnApplicationQuit");
            }
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            HasQuit = true;
        }

        private static void RunStarts()
        {
            for (int i = 0; i < pendingStart.Count; i++)
            {
                MonoBehaviour b = pendingStart[i];
                if (b.destroyed)
                {
                    pendingStart.RemoveAt(i--);
                }
                else if (b.isActiveAndEnabled)
                {
                    pendingStart.RemoveAt(i--);
                    Call(b, "Start");
                }
            }
        }

        internal static void Print(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            if (!(e is OperationCanceledException))
            {
                Console.WriteLine("Exception: " + e);
            }
        }

        /// <summary>
        /// Calls the most derived method of that name, of any visibility, with the given arguments.
        /// </summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (Exception e)
            {
                Print(e);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            lock (methods)
            {
                if (methods.TryGetValue(key, out MethodInfo found))
                {
                    return found;
                }
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == argCount)
                        {
                            found = m;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
                methods[key] = found;
                return found;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            if (go.placeholder)
            {
                FillFields(c);
            }
            Awake(c);
            return c;
        }

        private static void Awake(Component c)
        {
            // Awake runs here whether or not the object is active. Unity waits until the object is
            // active in the hierarchy before calling Awake. Unity then calls OnEnable, which is
            // not called at this point.
            if (c is MonoBehaviour b && !c.gameObject.InPrefab && !c.destroyed)
            {
                behaviours.Add(b);
                pendingStart.Add(b);
                Call(b, "Awake");
            }
        }

        private static bool IsEngineObject(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract;
        }

        private static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        /// <summary>
        /// Fills each empty serialized field of an engine object type with a placeholder named after
        /// the field, as the scene would have wired it.
        /// </summary>
        private static void FillFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsArray && IsEngineObject(ft.GetElementType()))
                    {
                        Array old = (Array)f.GetValue(c);
                        if (old == null || old.Length == 0)
                        {
                            // An empty array gets ten placeholders named after the field plus an
                            // index, such as icons0 to icons9. A Unity scene gives exactly the
                            // elements it was saved with.
                            Array arr = Array.CreateInstance(ft.GetElementType(), 10);
                            for (int i = 0; i < arr.Length; i++)
                            {
                                arr.SetValue(Make(ft.GetElementType(), c.gameObject, f.Name + i), i);
                            }
                            f.SetValue(c, arr);
                        }
                    }
                    else if (IsEngineObject(ft) && (Object)f.GetValue(c) == null)
                    {
                        f.SetValue(c, Make(ft, c.gameObject, f.Name));
                    }
                }
            }
        }

        private static Object Make(Type type, GameObject owner, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = owner.transform.Find(name).gameObject;
                return type == typeof(GameObject) ? (Object)child : child.GetComponent(type);
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// A named object of the scene, searched by name or by path from a root; one found nowhere
        /// is made as a placeholder and kept.
        /// </summary>
        internal static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            GameObject found = null;
            foreach (GameObject root in roots.ToArray())
            {
                foreach (Transform t in root.transform.Walk(true))
                {
                    if (t.gameObject.name == parts[0] && !t.destroyed && (found == null || !found.activeInHierarchy))
                    {
                        found = t.gameObject;
                    }
                }
            }
            // Unlike Unity's GameObject.Find, which gives null when nothing matches and sees only
            // active objects, an inactive match is taken here when no active one exists. A missing
            // name is made as a placeholder instead of giving null.
            if (found == null)
            {
                found = new GameObject(parts[0], null, true);
            }
            if (parts.Length == 1)
            {
                return found;
            }
            Transform child = found.transform.Find(parts[1]);
            return child != null ? child.gameObject : null;
        }

        /// <summary>
        /// What Resources.Load gives: a blank placeholder prefab, outside the scene, holding the
        /// components the scene list names for that path; or a blank asset of another type.
        /// </summary>
        internal static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (resources.TryGetValue(key, out Object o))
            {
                return o;
            }
            // Resources.Load in Unity returns null for a path with no asset. Here every path gives
            // an object, kept per type and path, so repeated loads return the same instance.
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), null, true);
                roots.Remove(go);
                go.prefab = true;
                if (Scenes.prefabs.TryGetValue(path, out var list))
                {
                    foreach (var entry in list)
                    {
                        GameObject target = entry.Key == null ? go : go.transform.Find(entry.Key).gameObject;
                        target.AddComponent(entry.Value);
                    }
                }
                o = go;
            }
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
            }
            resources[key] = o;
            return o;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A non-GameObject asset is copied as a blank new instance of its type with none
                // of its data. Unity's Instantiate copies the asset's data.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            GameObject root = CloneTree(source, parent, map, made, source.name + "(Clone)");
            foreach (Component c in made)
            {
                foreach (var pair in map)
                {
                    if (ReferenceEquals(pair.Value, c))
                    {
                        CopyFields((Component)pair.Key, c, map);
                        break;
                    }
                }
            }
            foreach (Component c in made)
            {
                Awake(c);
            }
            return original is GameObject ? root : map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made, string name)
        {
            GameObject go = new GameObject(name, parent, source.placeholder);
            go.SetActive(source.activeSelf);
            // Only active state, local position and local scale are carried over. Unity's
            // Instantiate also copies rotation.
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                if (!child.destroyed)
                {
                    CloneTree(child.gameObject, go.transform, map, made, child.gameObject.name);
                }
            }
            return go;
        }

        /// <summary>
        /// Copies the serialized fields; references into the copied tree point into the copy.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Object o)
                    {
                        f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                    }
                    else if (value is Array arr && !(value is string))
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                            {
                                copy.SetValue(m, i);
                            }
                        }
                        f.SetValue(to, copy);
                    }
                    else if (value == null || value is string || value.GetType().IsValueType)
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Transform))
                    {
                        DestroyNow(c);
                    }
                }
                go.transform.SetParent(null, false);
                roots.Remove(go);
                go.transform.destroyed = true;
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour b && behaviours.Remove(b))
                {
                    pendingStart.Remove(b);
                    // Only OnDestroy is called. Unity calls OnDisable first on a behaviour that is
                    // enabled and active.
                    Call(b, "OnDestroy");
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(routine))
            {
                coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
            }
            return new Coroutine();
        }

        /// <summary>
        /// Moves the routine to its next yield; false when it has ended.
        /// </summary>
        private static bool Step(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Print(e);
                return false;
            }
            // Only WaitForSeconds is honoured. Any other yielded value resumes on the next frame,
            // including a nested coroutine, WaitForEndOfFrame or an AsyncOperation. Unity waits
            // for the nested coroutine to end, for the end of the frame, or for the operation to
            // finish.
            if (routine.Current is WaitForSeconds w)
            {
                waits[routine] = Time.time + w.seconds;
            }
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (var pair in coroutines.ToArray())
            {
                IEnumerator routine = pair.Value;
                // Only destruction of the owner stops a routine. Unity also stops a behaviour's
                // coroutines when its GameObject is deactivated.
                if (pair.Key.destroyed)
                {
                    coroutines.Remove(pair);
                    continue;
                }
                if (waits.TryGetValue(routine, out float until))
                {
                    if (Time.time < until)
                    {
                        continue;
                    }
                    waits.Remove(routine);
                }
                if (!Step(routine))
                {
                    coroutines.Remove(pair);
                }
            }
        }

        /// <summary>
        /// Unloads the current scene's objects and loads the named scene: its root components from
        /// the scene list. Done at the start of the next frame.
        /// </summary>
        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            if (name == null)
            {
                return;
            }
            pendingScene = null;
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            if (Scenes.scenes.TryGetValue(name, out var list))
            {
                foreach (var entry in list)
                {
                    GameObject go = Find(entry.Key);
                    go.AddComponent(entry.Value);
                }
            }
            SceneManagement.SceneManager.Loaded(name);
        }

        /// <summary>
        /// Runs queued work on the loop's thread: async continuations and anything posted to it.
        /// </summary>
        private class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            /// <summary>
            /// Send returns at once with the callback only queued for the next Pump. A
            /// SynchronizationContext's Send runs the callback synchronously before returning.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                Post(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public void Pump()
            {
                int count = queue.Count;
                while (count-- > 0 && queue.TryDequeue(out var item))
                {
                    try
                    {
                        item.Key(item.Value);
                    }
                    catch (Exception e)
                    {
                        Print(e);
                    }
                }
            }
        }
    }
}
