// Stand-in of the Unity engine for this project: Transform and RectTransform (hierarchy and plain positions). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place in the hierarchy and plain values: position is the parent's position plus
    /// localPosition (no rotation or scale composed).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parent_t;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 local_position;
        Vector3 local_scale = new Vector3(1, 1, 1);

        public Transform parent { get { return parent_t; } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parent_t != null) t = t.parent_t;
                return t;
            }
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Moves under p (null: a scene root); keeps the world position when asked.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parent_t)) return;
            Vector3 world = position;
            bool was = go.activeInHierarchy;
            if (parent_t != null) parent_t.children.Remove(this);
            else PlayerLoop.roots.Remove(go);
            parent_t = p;
            if (p != null) p.children.Add(this);
            else PlayerLoop.roots.Add(go);
            if (worldPositionStays) position = world;
            bool now = go.activeInHierarchy;
            if (now && !was) PlayerLoop.ActivateTree(go);
            else if (was && !now) PlayerLoop.DeactivateTree(go);
        }

        /// <summary>A child by name, or a path of names ("a/b"); inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
        public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }

        public Vector3 position
        {
            get { return parent_t == null ? local_position : parent_t.position + local_position; }
            set { local_position = parent_t == null ? value : value - parent_t.position; }
        }

        /// <summary>The objects of this hierarchy, depth first, this one first.</summary>
        internal List<GameObject> Hierarchy()
        {
            var list = new List<GameObject>();
            Collect(list);
            return list;
        }

        void Collect(List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in children) c.Collect(list);
        }

        /// <summary>Takes the place and values of another transform of the same object.</summary>
        internal virtual void CopyFrom(Transform old)
        {
            parent_t = old.parent_t;
            if (parent_t != null) parent_t.children[parent_t.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform c in children) c.parent_t = this;
            local_position = old.local_position;
            local_scale = old.local_scale;
        }
    }

    /// <summary>anchoredPosition is the x and y of localPosition; rect comes from sizeDelta and pivot.</summary>
    public class RectTransform : Transform
    {
        Vector2 size_delta;
        Vector2 pivot_v = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return size_delta; } set { size_delta = value; } }
        public Vector2 pivot { get { return pivot_v; } set { pivot_v = value; } }

        public Rect rect
        {
            get { return new Rect(-pivot_v.x * size_delta.x, -pivot_v.y * size_delta.y, size_delta.x, size_delta.y); }
        }
    }
}
