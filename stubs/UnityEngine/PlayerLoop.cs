// Stand-in of the Unity engine for this project: PlayerLoop, the host's frame loop, scenes and input (not in Unity). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: scene builders, frames, input for the next frame, prefabs.
    /// Game code never calls it.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Where print, Debug.Log and caught script exceptions go.</summary>
        public static Action<string> Log = Console.WriteLine;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        // components that had Awake, in that order: the per-frame messages go through them
        static readonly List<Component> live = new List<Component>();
        static readonly List<Component> pending_wake = new List<Component>();
        static readonly List<Object> pending_destroy = new List<Object>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<KeyCode> next_keys_up = new List<KeyCode>();
        static readonly List<KeyValuePair<GameObject, string>> next_mouse = new List<KeyValuePair<GameObject, string>>();
        static readonly List<GameObject> hovered = new List<GameObject>();
        static bool building;
        internal static string active_scene = "";
        internal static string pending_scene;

        public static IReadOnlyList<GameObject> Roots { get { return roots.ToArray(); } }

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>
        /// Loads now: destroys what DontDestroyOnLoad does not keep, runs the builder, then Awake
        /// and OnEnable of what it built, in creation order; what destroyed itself there gets no Start.
        /// </summary>
        public static void LoadScene(string name)
        {
            pending_scene = null;
            hovered.Clear();
            foreach (GameObject g in roots.ToArray())
                if (!g.keep_on_load) DestroyNow(g);
            active_scene = name;
            if (!builders.TryGetValue(name, out Action build))
            {
                Log("Scene '" + name + "' has no builder: loaded empty");
                return;
            }
            building = true;
            try { build(); }
            finally { building = false; }
            Component[] woken = pending_wake.ToArray();
            pending_wake.Clear();
            foreach (Component c in woken) Wake(c);
            DestroyDue();
        }

        /// <summary>
        /// One frame of dt seconds: input, mouse messages, Start of new behaviours, Update,
        /// coroutines, LateUpdate, then WaitForEndOfFrame coroutines, destroys and a pending scene load.
        /// </summary>
        public static void RunFrame(float dt)
        {
            Time.Advance(dt);
            Input.keys_up.Clear();
            Input.keys_up.UnionWith(next_keys_up);
            next_keys_up.Clear();
            var mouse = next_mouse.ToArray();
            next_mouse.Clear();
            foreach (var m in mouse)
            {
                if (m.Value == "OnMouseEnter" && m.Key.activeInHierarchy && Clickable(m.Key)) hovered.Add(m.Key);
                if (m.Value == "OnMouseExit" && !hovered.Remove(m.Key)) continue;
                SendMouse(m.Key, m.Value);
            }
            foreach (GameObject g in hovered.ToArray())
                if (g.activeInHierarchy && Clickable(g)) SendMouse(g, "OnMouseOver");
                else Exit(g);

            Component[] now = live.ToArray();
            foreach (Component c in now)
                if (!c.started && Runs(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (Component c in now)
                if (c.started && Runs(c)) Send(c, "Update");
            StepCoroutines(false);
            foreach (Component c in now)
                if (c.started && Runs(c)) Send(c, "LateUpdate");

            StepCoroutines(true);
            DestroyDue();
            live.RemoveAll(c => c.IsDead());
            Input.keys_up.Clear();
            if (pending_scene != null) LoadScene(pending_scene);
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames; i++) RunFrame(dt);
        }

        public static void KeyUp(KeyCode key) { next_keys_up.Add(key); }

        /// <summary>The left mouse button released, seen during the next frame.</summary>
        public static void MouseUp() { next_keys_up.Add(KeyCode.Mouse0); }

        /// <summary>OnMouseUp on the object's scripts next frame (unless all its colliders are off), plus a left mouse up.</summary>
        public static void Click(GameObject target)
        {
            next_mouse.Add(new KeyValuePair<GameObject, string>(target, "OnMouseUp"));
            MouseUp();
        }

        /// <summary>OnMouseEnter next frame, then OnMouseOver each frame until PointerExit or until it no longer takes the mouse.</summary>
        public static void PointerEnter(GameObject target) { next_mouse.Add(new KeyValuePair<GameObject, string>(target, "OnMouseEnter")); }

        public static void PointerExit(GameObject target) { next_mouse.Add(new KeyValuePair<GameObject, string>(target, "OnMouseExit")); }

        /// <summary>Moves the mouse: Input.mousePosition from now on.</summary>
        public static void MouseMove(Vector3 position) { Input.mousePosition = position; }

        /// <summary>Takes the hierarchy out of the scene: it never runs, and Instantiate puts copies in the scene.</summary>
        public static void MakePrefab(GameObject original)
        {
            original.transform.SetParent(null, true);
            bool was = original.activeInHierarchy;
            foreach (GameObject g in original.transform.Hierarchy())
            {
                if (was) foreach (Component c in g.components.ToArray()) Sleep(c);
                g.prefab = true;
            }
            roots.Remove(original);
            foreach (Coroutine co in coroutines)
                if (co.owner.go.prefab) co.done = true;
        }

        /// <summary>A scene object (inactive too) by name, or by path ("root/child/..." or "name/child").</summary>
        public static GameObject Find(string nameOrPath)
        {
            GameObject found = FindPath(nameOrPath);
            if (found != null) return found;
            string[] parts = nameOrPath.Split(new[] { '/' }, 2);
            foreach (GameObject g in AllSceneObjects())
                if (g.name == parts[0])
                {
                    if (parts.Length == 1) return g;
                    Transform t = g.transform.Find(parts[1]);
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        /// <summary>Clears everything (objects, coroutines, input, time, scenes registered) but Log.</summary>
        public static void Reset()
        {
            foreach (GameObject g in AllSceneObjects()) g.destroyed = true;
            roots.Clear();
            coroutines.Clear();
            live.Clear();
            pending_wake.Clear();
            pending_destroy.Clear();
            builders.Clear();
            next_keys_up.Clear();
            next_mouse.Clear();
            hovered.Clear();
            Input.keys_up.Clear();
            building = false;
            active_scene = "";
            pending_scene = null;
            Time.Reset();
        }

        internal static GameObject FindPath(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject r in roots)
                if (r.name == parts[0])
                {
                    if (parts.Length == 1) return r;
                    Transform t = r.transform.Find(parts[1]);
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        /// <summary>Every object in the scene, inactive too, depth first from the roots.</summary>
        internal static List<GameObject> AllSceneObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) all.AddRange(r.transform.Hierarchy());
            return all;
        }

        static bool Runs(Component c) { return !c.IsDead() && c.IsEnabled() && c.go.activeInHierarchy; }

        /// <summary>Awake (once) and OnEnable for a component of an active object; deferred during a scene build.</summary>
        internal static void Wake(Component c)
        {
            if (c.IsDead() || !c.go.activeInHierarchy) return;
            if (building) { pending_wake.Add(c); return; }
            if (!c.awoken)
            {
                c.awoken = true;
                live.Add(c);
                Send(c, "Awake");
            }
            if (!c.on_enabled && Runs(c))
            {
                c.on_enabled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Sleep(Component c)
        {
            if (!c.on_enabled) return;
            c.on_enabled = false;
            Send(c, "OnDisable");
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject g in root.transform.Hierarchy())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Wake(c);
        }

        /// <summary>OnDisable for the objects that were active under root; their coroutines stop.</summary>
        internal static void DeactivateTree(GameObject root)
        {
            foreach (GameObject g in root.transform.Hierarchy())
            {
                if (g != root && !WasActiveUnder(g, root)) continue;
                foreach (Component c in g.components.ToArray()) Sleep(c);
                foreach (Coroutine co in coroutines)
                    if (co.owner.go == g) co.done = true;
            }
        }

        static bool WasActiveUnder(GameObject g, GameObject root)
        {
            for (Transform t = g.transform; t.gameObject != root; t = t.parent)
                if (!t.gameObject.active_self) return false;
            return true;
        }

        internal static void ScheduleDestroy(Object obj) { pending_destroy.Add(obj); }

        static void DestroyDue()
        {
            while (pending_destroy.Count > 0)
            {
                Object obj = pending_destroy[0];
                pending_destroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>OnDisable and OnDestroy, then the object (with its hierarchy) or component is gone.</summary>
        static void DestroyNow(Object obj)
        {
            if (obj.IsDead()) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = go.transform.Hierarchy();
                foreach (GameObject h in hovered.ToArray())
                    if (all.Contains(h)) Exit(h);
                if (go.activeInHierarchy) DeactivateTree(go);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken) Send(c, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Transform)
                Log("Error: Destroying the transform component is not allowed: destroy the GameObject.");
            else if (obj is Component c)
            {
                Sleep(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
            foreach (Coroutine co in coroutines)
                if (co.owner.IsDead()) co.done = true;
        }

        /// <summary>Newest first, so that a routine waiting on one it started resumes in the frame that one ends.</summary>
        static void StepCoroutines(bool end_of_frame)
        {
            Coroutine[] all = coroutines.ToArray();
            for (int i = all.Length - 1; i >= 0; i--)
            {
                Coroutine co = all[i];
                if (co.done) continue;
                if (co.owner.IsDead() || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.Ready(end_of_frame)) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void SendMouse(GameObject g, string message)
        {
            if (g.IsDead() || !g.activeInHierarchy || !Clickable(g)) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour) Send(c, message);
        }

        /// <summary>OnMouseExit for a hovered object that no longer takes the mouse: its colliders off, hidden or destroyed.</summary>
        static void Exit(GameObject g)
        {
            hovered.Remove(g);
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour) Send(c, "OnMouseExit");
        }

        /// <summary>An object with colliders takes the mouse only through an enabled one.</summary>
        static bool Clickable(GameObject g)
        {
            bool any = false;
            foreach (Component c in g.components)
            {
                if (c is Collider2D c2) { if (c2.enabled) return true; any = true; }
                if (c is Collider c3) { if (c3.enabled) return true; any = true; }
            }
            return !any;
        }

        /// <summary>Calls the named message (private too, the most derived one); an IEnumerator result runs as a coroutine.</summary>
        static void Send(Component c, string message)
        {
            MethodInfo m = FindMessage(c.GetType(), message);
            if (m == null) return;
            object result;
            try { result = m.Invoke(c, null); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, c, message);
                return;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            messages[(type, message)] = found;
            return found;
        }

        internal static void LogException(Exception e, Component c, string where)
        {
            Log("Exception in " + c.GetType().Name + "." + where + " on '" + c.name + "': " + e);
        }
    }
}
