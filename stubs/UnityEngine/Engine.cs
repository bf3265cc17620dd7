// Stand-in for the Unity player loop: the frame loop on game time, the lifecycle messages (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy), coroutines, Destroy at the end of the frame, Instantiate,
// scene loads (the host builds each scene by name) and blank placeholders for unset serialized references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Game time advanced per frame.
        public const float FRAME_TIME = 1f / 30f;

        // The host builds the scene of that name (objects, scripts, references) when the game loads it.
        public static Action<string> sceneBuilder;
        // Raised after a scene is built and awake.
        public static event Action<string> sceneLoaded;
        // Raised once per frame with the frame's delta time (tweens and UI animations of the stand-ins).
        public static event Action<float> frameTick;
        public static bool quitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> lifecycle = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> delayed = new List<KeyValuePair<float, Action>>();
        static readonly List<KeyValuePair<float, Object>> toDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Component> building = new List<Component>();
        static bool isBuilding;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static int placeholderDepth;

        // ---- the frame ----

        public static void runFrame()
        {
            if (pendingScene != null) loadPendingScene();
            Time.deltaTime = FRAME_TIME * Time.timeScale;

            foreach (Component c in lifecycle.ToArray())
            {
                if (started.Contains(c) || !isLive(c)) continue;
                started.Add(c);
                object result = call(c, "Start");
                if (result is IEnumerator routine) startCoroutine((MonoBehaviour)c, routine);
            }
            foreach (Component c in lifecycle.ToArray())
                if (started.Contains(c) && isLive(c)) call(c, "Update");

            stepCoroutines();
            foreach (KeyValuePair<float, Action> d in delayed.ToArray())
            {
                if (d.Key > Time.time) continue;
                delayed.Remove(d);
                guard(d.Value);
            }
            frameTick?.Invoke(Time.deltaTime);

            foreach (KeyValuePair<float, Object> d in toDestroy.ToArray())
            {
                if (d.Key > Time.time) continue;
                toDestroy.Remove(d);
                d.Value.destroyNow();
            }
            PlayerPrefs.Save();
            Time.time += Time.deltaTime;
        }

        public static void runFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.0001f && !quitRequested) runFrame();
        }

        // Runs the action once the game time has advanced by the delay (the stand-ins' callbacks).
        public static void after(float seconds, Action action) { delayed.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

        static bool isLive(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy || !c.transform.root.gameObject.inScene) return false;
            return !(c is Behaviour b) || b.enabled;
        }

        internal static void guard(Action action)
        {
            try { action(); }
            catch (Exception e) { report(e); }
        }

        static void report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.WriteLine(e.StackTrace);
        }

        // ---- messages ----

        static MethodInfo find(Type type, string name)
        {
            (Type, string) key = (type, name);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[key] = m;
            return m;
        }

        internal static object call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = find(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (Exception e) { report(e); return null; }
        }

        // Calls the method of that name on every script of the object, as Unity's SendMessage does.
        public static void sendMessage(GameObject go, string name)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed) call(c, name);
        }

        // ---- objects ----

        internal static void register(GameObject go) { objects.Add(go); }
        internal static void unregister(GameObject go) { objects.Remove(go); }

        internal static IEnumerable<GameObject> sceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.root.gameObject.inScene) yield return go;
        }

        // The live scripts of that type in the scene, in creation order (the host's look at the screen).
        public static List<T> findAll<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in lifecycle)
                if (c is T t && isLive(c)) found.Add(t);
            return found;
        }

        // Makes the object a prefab (an asset): outside every scene, asleep, found by no search, kept across loads.
        // What is instantiated from it joins the scene.
        public static void asPrefab(GameObject go)
        {
            go.inScene = false;
            go.keptOnLoad = true;
        }

        internal static void componentAdded(Component c)
        {
            lifecycle.Add(c);
            if (isBuilding) { building.Add(c); return; }
            fillPlaceholders(c);
            if (c.gameObject.activeInHierarchy) wake(c);
        }

        static void wake(Component c)
        {
            if (c.destroyed || !c.transform.root.gameObject.inScene) return;
            if (!awoken.Contains(c))
            {
                awoken.Add(c);
                call(c, "Awake");
            }
            if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) call(c, "OnEnable");
        }

        internal static void componentDestroyed(Component c)
        {
            if (awoken.Contains(c)) call(c, "OnDestroy");
            lifecycle.Remove(c);
            awoken.Remove(c);
            started.Remove(c);
            if (c is MonoBehaviour mb) stopCoroutines(mb);
        }

        internal static void activationChanged(GameObject go, bool active) { activationChanged(go, active, true); }
        internal static void activationChanged(GameObject go, bool active, bool recurse)
        {
            List<GameObject> affected = new List<GameObject>();
            gather(go, affected, recurse);
            foreach (GameObject g in affected)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (isBuilding && building.Contains(c)) continue;
                    if (active) wake(c);
                    else
                    {
                        if (awoken.Contains(c) && (!(c is Behaviour b) || b.enabled)) call(c, "OnDisable");
                        if (c is MonoBehaviour mb) stopCoroutines(mb);
                    }
                }
            }
        }

        static void gather(GameObject go, List<GameObject> list, bool recurse)
        {
            list.Add(go);
            if (!recurse) return;
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) gather(child.gameObject, list, true);
        }

        internal static void scheduleDestroy(Object obj, float t)
        {
            toDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        // ---- placeholders for unset serialized references ----

        static bool serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> serializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (serialized(f)) yield return f;
        }

        static void fillPlaceholders(Component c)
        {
            if (!(c is MonoBehaviour) || placeholderDepth > 3) return;
            placeholderDepth++;
            try
            {
                foreach (FieldInfo f in serializedFields(c.GetType()))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && !o.destroyed) continue;
                    if (value != null && !(value is Object)) continue;
                    object made = placeholderFor(f.FieldType, f.Name, c.gameObject);
                    if (made != null) f.SetValue(c, made);
                }
            }
            finally { placeholderDepth--; }
        }

        static object placeholderFor(Type type, string name, GameObject owner)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
            {
                GameObject go = new GameObject(name);
                go.placeholder = true;
                go.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return go;
                // a component sits in a panel of its own, as in a prefab's layout
                GameObject holder = new GameObject(name);
                holder.placeholder = true;
                holder.transform.SetParent(go.transform, false);
                return holder.AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            return null;
        }

        // ---- Instantiate ----

        internal static Object instantiate(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = isBuilding;
            isBuilding = true;
            GameObject clone;
            try
            {
                clone = cloneHierarchy(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) copyFields(from, (Component)pair.Value, map);
            }
            finally { isBuilding = wasBuilding; }
            if (wasBuilding) return original is GameObject ? (Object)clone : map[original];
            List<Component> added = new List<Component>();
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) { building.Remove(c); added.Add(c); }
            foreach (Component c in added) fillPlaceholders(c);
            foreach (Component c in added)
                if (c.gameObject.activeInHierarchy) wake(c);
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject cloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.placeholder = source.placeholder;
            clone.keptOnLoad = false;
            clone.tag = source.tag;
            if (!source.activeSelf) clone.SetActive(false);
            map[source] = clone;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)clone.transform;
            to.localPosition = from.localPosition; to.localScale = from.localScale;
            to.eulerAngles = from.eulerAngles; to.sizeDelta = from.sizeDelta; to.anchoredPosition = from.anchoredPosition;
            to.offsetMin = from.offsetMin; to.offsetMax = from.offsetMax; to.pivot = from.pivot;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = clone.AddComponent(c.GetType());
                if (c is Behaviour b && !b.enabled) ((Behaviour)copy).enabled = false;
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
                cloneHierarchy(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serialized(f) && t.Assembly != typeof(Engine).Assembly) continue;
                    if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour)) continue;
                    f.SetValue(to, remap(f.GetValue(from), map));
                }
            }
        }

        static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(remap(item, map));
                return copy;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        // ---- scenes ----

        internal static void requestScene(string name, AsyncOperation operation)
        {
            pendingScene = name;
            pendingOperation = operation;
        }

        static void loadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) go.destroyNow();
            toDestroy.RemoveAll(d => d.Value.destroyed);
            SceneManager.activeScene = new Scene(name);
            isBuilding = true;
            try { sceneBuilder?.Invoke(name); }
            catch (Exception e) { report(e); }
            finally { isBuilding = false; }
            List<Component> built = new List<Component>(building);
            building.Clear();
            foreach (Component c in built) fillPlaceholders(c);
            foreach (Component c in built)
                if (c.gameObject.activeInHierarchy) wake(c);
            if (operation != null) operation.isDone = true;
            sceneLoaded?.Invoke(name);
        }

        // ---- coroutines ----

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            advance(co);
            return co;
        }

        internal static void stopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.stopped = true;
        }

        static void stepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.done) { coroutines.Remove(co); continue; }
                if (ready(co.waiting)) advance(co);
            }
        }

        static bool ready(object waiting)
        {
            if (waiting is WaitForSeconds w) return Time.time >= w.resumeAt - 0.0001f;
            if (waiting is Coroutine c) return c.done || c.stopped;
            if (waiting is AsyncOperation a) return a.isDone;
            return true;
        }

        static void advance(Coroutine co)
        {
            while (!co.stopped && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { report(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) w.resumeAt = Time.time + w.seconds;
                co.waiting = current;
                return;
            }
            coroutines.Remove(co);
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done, stopped;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        internal float resumeAt;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
