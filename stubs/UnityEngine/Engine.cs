// Stand-in for the Unity engine's player loop: Awake, OnEnable/OnDisable, Start, Update,
// Invoke, coroutines, Destroy at frame end, scene loading and Instantiate. Frames advance by a
// fixed step of game time scaled by Time.timeScale; there is no wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        /// <summary>Per-frame work of the packages (tweens, MEC, remote settings), after Update.</summary>
        public static event Action Ticks;
        public static int frame;
        public static string sceneName, pendingScene;
        public static bool building, quitRequested;
        public static Action input;

        internal class Pending
        {
            public MonoBehaviour target; public string method; public float time;
            public Pending(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
        }

        /// <summary>Prints one outside effect as it happens.</summary>
        public static void Log(string kind, string text) { Console.WriteLine("[" + kind + "] " + text); }

        public static IEnumerable<Component> Components() { return objects.ToArray().SelectMany(o => o.components.ToArray()).Where(c => c.gameObject.activeInHierarchy); }

        internal static Component Attach(GameObject go, Component c)
        {
            c.go = go;
            c.name = go.name;
            go.components.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = Attach(go, (Component)Activator.CreateInstance(type, true));
            if (!building && go.activeInHierarchy) Wake(go);
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.active = value;
            ActiveChanged(go, was);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (building || go.destroyed || !objects.Contains(go)) return;
            if (!was && go.activeInHierarchy) Wake(go);
            else if (was && !go.activeInHierarchy) Sleep(go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || !b.gameObject.activeInHierarchy) return;
            mb.onEnabled = value;
            Call(mb, value ? "OnEnable" : "OnDisable");
            if (value && !mb.started) startQueue.Add(mb);
        }

        static void Wake(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy || go.destroyed) return;
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.isEnabled && !mb.onEnabled && go.activeInHierarchy && !mb.destroyed)
                {
                    mb.onEnabled = true;
                    Call(mb, "OnEnable");
                    if (!mb.started) startQueue.Add(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && go.activeInHierarchy) Wake(child.gameObject);
        }

        static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Sleep(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Sleep(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Takes a built object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToArray())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                        f.SetValue(pair.Value, value);
                    }
            if (!building && copy.activeInHierarchy) Wake(copy);
            return (T)(original is GameObject ? copy : map[original]);
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            // The copy keeps the source's name, unlike Unity, which adds (Clone) to the name of
            // the instantiated root.
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent);
            foreach (Component c in source.components.Skip(1))
                map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            building = wasBuilding;
            return copy;
        }

        public static object Call(object target, string name, params object[] args)
        {
            string key = target.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                methods[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine("[exception] " + e.InnerException); return null; }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) DestroyNow(go);
            int first = objects.Count;
            building = true;
            Scenes.Build(name);
            building = false;
            sceneName = name;
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
                if (go.activeSelf) Wake(go);
        }

        /// <summary>One frame: a pending scene load, the typed input, Start, Update, the packages, Invoke, coroutines, then Destroy.</summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            RunStarts();
            Action typed = input;
            input = null;
            typed?.Invoke();
            RunStarts();
            foreach (MonoBehaviour mb in Components().OfType<MonoBehaviour>().ToArray())
                if (mb.started && mb.onEnabled && !mb.destroyed) Call(mb, "Update");
            Ticks?.Invoke();
            foreach (Pending p in invokes.ToArray())
                if (p.time <= Time.time && invokes.Remove(p) && !p.target.destroyed) Call(p.target, p.method);
            // Each coroutine takes one step a frame, whatever it yields, unlike Unity, which waits
            // on yield instructions such as WaitForSeconds. A coroutine whose object is inactive
            // is held and resumed later, while Unity stops the coroutines of a deactivated object.
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
                if (c.Key.destroyed || (c.Key.gameObject.activeInHierarchy && !c.Value.MoveNext())) coroutines.Remove(c);
            Input.escape = false;
            foreach (Object o in destroyQueue.ToArray())
            {
                destroyQueue.Remove(o);
                // Only GameObjects go through DestroyNow. A destroyed component is just marked and
                // removed, with no OnDisable or OnDestroy, unlike Unity, which calls both on a
                // MonoBehaviour destroyed this way.
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour mb = startQueue[0];
                startQueue.RemoveAt(0);
                if (mb.started || mb.destroyed || !mb.onEnabled) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        /// <summary>Sends a message to every active behaviour, as the player does for pause and quit.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in Components().OfType<MonoBehaviour>().ToArray()) Call(mb, name, args);
        }
    }
}
