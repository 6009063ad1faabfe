// Stand-in of the Unity engine for this project: UnityEngine.Object (names, null checks, Instantiate, Destroy, finds). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        readonly int instance_id = --next_id;
        string object_name = "";
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return object_name; }
        internal virtual void SetName(string value) { object_name = value ?? ""; }

        /// <summary>True when the object is gone (destroyed, or the object it belongs to is).</summary>
        internal virtual bool IsDead() { return destroyed; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDead(); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return instance_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Copier.Instantiate(original, null); }

        public static Object Instantiate(Object original, Transform parent) { return Copier.Instantiate(original, parent); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep_on_load = true;
        }

        /// <summary>The scene objects of that type (or their components) that are active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in PlayerLoop.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T tc) found.Add(tc);
            }
            return found.ToArray();
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// What the engine's serialization does for this project: null serialized fields of a new
    /// component get empty values, and Instantiate deep-copies a hierarchy with its references remapped.
    /// </summary>
    internal static class Copier
    {
        const int MaxDepth = 10;
        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsStandIn(Type t) { return t.Assembly == typeof(Object).Assembly; }

        /// <summary>Public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        /// <summary>The fields a copy takes: all of a stand-in type, the serialized ones of a game type.</summary>
        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (IsStandIn(t) ? !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f)) yield return f;
        }

        internal static void InitNew(object obj)
        {
            FillNulls(obj, 0);
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        /// <summary>Null serialized strings, lists, arrays and [Serializable] classes get empty ones.</summary>
        static void FillNulls(object obj, int depth)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (depth < MaxDepth && IsPlainSerializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        FillNulls(v, depth + 1);
                        (v as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                    }
                    if (v != null) f.SetValue(obj, v);
                }
        }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>With a parent the copy keeps the original's local values; without, its world position.</summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a component can be copied here, whereas Unity's Instantiate
            // also copies other objects such as a ScriptableObject.
            if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a component");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var p in pairs) CopyInto(p.Key, p.Value, map, 0);
            foreach (var p in pairs) InitNew(p.Value);
            if (parent != null) copy.transform.SetParent(parent, false);
            else copy.transform.position = source.transform.position;
            if (copy.activeInHierarchy) PlayerLoop.ActivateTree(copy);
            return (Object)map[original];
        }

        /// <summary>The objects and empty components of the copy, with the map from the originals.</summary>
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name);
            g.active_self = src.active_self;
            map[src] = g;
            foreach (Component c in src.components)
            {
                Component cc = c is Transform
                    ? (c.GetType() == typeof(Transform) ? g.transform : g.ReplaceTransform(c.GetType()))
                    : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    cc.go = g;
                    g.components.Add(cc);
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyInto(object src, object dst, Dictionary<object, object> map, int depth)
        {
            (src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            bool stand_in = IsStandIn(src.GetType());
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, depth, stand_in || IsStandIn(f.DeclaringType));
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        /// <summary>
        /// A field value for the copy: objects of the copied hierarchy become their copies, other
        /// engine objects stay, lists, arrays, dictionaries and [Serializable] or stand-in classes are
        /// copied deeply. Inside stand-in types, delegates on copied objects are re-made on the copies
        /// and other collections are copied too; what a game type cannot serialize is Skip (the copy
        /// keeps what its constructor gave).
        /// </summary>
        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool stand_in)
        {
            // Every value-type field is copied as it stands, whereas Unity's serializer leaves out
            // custom structs without [Serializable], so under Unity such a field in the copy keeps
            // its default.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            // Through the map, two fields that hold the same [Serializable] object still share one
            // copy. Unity's default serialization stores such objects by value, so there each
            // field gets its own copy.
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            if (v is Delegate d) return stand_in ? CopyDelegate(d, map) : Skip;
            if (depth >= MaxDepth) return Skip;
            Type t = v.GetType();
            // Arrays of arrays and lists of lists are copied here too, whereas Unity's serializer
            // skips such fields.
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Plain(CopyValue(a.GetValue(i), map, depth + 1, stand_in)), i);
                return na;
            }
            // Dictionaries are copied for game types too, whereas Unity does not serialize them,
            // so under Unity a cloned component keeps what its initializer gave.
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict)
                    nd[CopyValue(e.Key, map, depth + 1, stand_in)] = Plain(CopyValue(e.Value, map, depth + 1, stand_in));
                return nd;
            }
            MethodInfo add = t.GetMethod("Add", new[] { t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object) });
            if (v is IEnumerable items && t.IsGenericType && add != null && (stand_in || t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                object nc = Activator.CreateInstance(t);
                map[v] = nc;
                foreach (object e in items) add.Invoke(nc, new[] { Plain(CopyValue(e, map, depth + 1, stand_in)) });
                return nc;
            }
            if (IsStandIn(t) || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object nv = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = nv;
                CopyInto(v, nv, map, depth + 1);
                if (!IsStandIn(t)) InitNew(nv);
                return nv;
            }
            return Skip;
        }

        static object Plain(object v) { return v == Skip ? null : v; }

        static Delegate CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                Delegate nd = one.Target != null && map.TryGetValue(one.Target, out object target)
                    ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one;
                result = Delegate.Combine(result, nd);
            }
            return result;
        }
    }
}
