// Stand-in of the Unity engine for this project: Component and Behaviour. Not the engine.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        // lifecycle state: Awake ran, OnEnable ran (and no OnDisable since), Start ran
        internal bool awoken, on_enabled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        internal override string GetName() { return go != null ? go.name : ""; }
        internal override void SetName(string value) { go.name = value; }
        internal override bool IsDead() { return destroyed || go == null || go.destroyed; }

        /// <summary>Whether per-frame messages may run (Behaviour adds its enabled flag).</summary>
        internal virtual bool IsEnabled() { return true; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;

        /// <summary>Setting it runs OnEnable or OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return is_enabled; }
            set
            {
                if (is_enabled == value) return;
                is_enabled = value;
                if (go != null && go.activeInHierarchy)
                {
                    if (value) PlayerLoop.Wake(this);
                    else PlayerLoop.Sleep(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return is_enabled && go != null && go.activeInHierarchy; } }

        internal override bool IsEnabled() { return is_enabled; }
    }
}
