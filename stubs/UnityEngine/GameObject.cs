// Stand-in of the Unity engine for this project: GameObject (components, activation, finds). Not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true, keep_on_load, prefab;
        Transform own_transform;

        public Transform transform { get { return own_transform; } }

        public GameObject(string name)
        {
            this.name = name;
            own_transform = new Transform();
            Attach(own_transform);
            PlayerLoop.roots.Add(this);
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public bool activeSelf { get { return active_self; } }

        /// <summary>Active itself and all its parents, and in the scene (a prefab never is).</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = own_transform; t != null; t = t.parent)
                    if (!t.gameObject.active_self || t.gameObject.prefab) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            bool was = activeInHierarchy;
            active_self = value;
            if (value && !was && activeInHierarchy) PlayerLoop.ActivateTree(this);
            else if (!value && was) PlayerLoop.DeactivateTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Makes the component, fills its serialized fields as the engine does, and runs Awake and
        /// OnEnable at once when the object is active (after the builder during a scene build).
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(own_transform) ? own_transform : ReplaceTransform(type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Copier.InitNew(c);
            if (activeInHierarchy) PlayerLoop.Wake(c);
            return c;
        }

        /// <summary>A RectTransform takes the place of the Transform, keeping its place and values.</summary>
        internal Transform ReplaceTransform(Type type)
        {
            var t = (Transform)Activator.CreateInstance(type, true);
            Transform old = own_transform;
            t.CopyFrom(old);
            t.go = this;
            components[components.IndexOf(old)] = t;
            own_transform = t;
            old.destroyed = true;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>The first component whose class (or a base class) has that simple name.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Depth first from this object; inactive objects only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject g in own_transform.Hierarchy())
                if (includeInactive || g.activeInHierarchy)
                    list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }
    }
}
