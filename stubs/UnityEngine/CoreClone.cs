// Stand-in for Unity's serialization-driven behaviour (engine not available on .NET): Instantiate's deep copy and
// the inspector's creation of null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serial
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<KeyValuePair<Type, bool>, FieldInfo[]> cache = new Dictionary<KeyValuePair<Type, bool>, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        // Serialized fields: public or [SerializeField], not static, not [NonSerialized], of a type Unity serializes.
        // Fields of the stand-ins themselves (engine-side state) are all copied, as the engine keeps its native state.
        internal static FieldInfo[] Fields(Type type, bool engineState = true)
        {
            FieldInfo[] r;
            var key = new KeyValuePair<Type, bool>(type, engineState);
            if (cache.TryGetValue(key, out r)) return r;
            // Engine components (not MonoBehaviours) keep native state: all their fields count; auto-properties of the
            // stand-ins' MonoBehaviours count too.
            bool native = engineState && !typeof(MonoBehaviour).IsAssignableFrom(type);
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(Object) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && t.Assembly != engine || f.IsLiteral) continue;
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false)
                        || engineState && t.Assembly == engine && (native || f.Name.EndsWith("k__BackingField"));
                    if (marked && Serializable(f.FieldType, 0)) l.Add(f);
                }
            return cache[key] = l.ToArray();
        }

        internal static bool IsObject(Type t) { return typeof(Object).IsAssignableFrom(t); }
        static bool PlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !IsObject(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string)
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t) && !t.IsArray;
        }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t, int depth)
        {
            if (depth > 3) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || IsObject(t)) return true;
            // Arrays and lists whose elements are arrays or lists count here, up to three levels
            // deep, though Unity serializes no nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), depth + 1);
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0], depth + 1);
            if (t.IsValueType) return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
            return PlainClass(t);
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // What the inspector does for a new component: null arrays, lists and [Serializable] classes are created.
        internal static void InitFields(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType(), false))
            {
                if (f.GetValue(o) != null || IsObject(f.FieldType)) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(o, New(t));
                else if (PlainClass(t)) { var v = New(t); InitFields(v, depth + 1); f.SetValue(o, v); }
            }
        }

        internal static void CopyFields(object src, object dst, IDictionary<Object, Object> remap)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), remap, 0));
        }

        static object Copy(object v, IDictionary<Object, Object> remap, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return remap.TryGetValue(o, out m) ? m : o; }
            var t = v.GetType();
            // Values nested more than 7 levels down are shared with the original rather than
            // copied, while Unity's serializer stops at that depth and leaves them out.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 7) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                if (a.Rank != 1) return a.Clone();
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), remap, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)New(t);
                foreach (var e in (IList)v) r.Add(Copy(e, remap, depth + 1));
                return r;
            }
            if (PlainClass(t))
            {
                var r = New(t);
                foreach (var f in Fields(t)) f.SetValue(r, Copy(f.GetValue(v), remap, depth + 1));
                return r;
            }
            return v;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            var go = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (go == null)
            {
                var copy = original.ShallowCopy();
                copy.objName = original.name + "(Clone)";
                return copy;
            }
            var remap = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(go, null, remap, pairs);
            root.objName = go.name + "(Clone)";
            foreach (var p in pairs) Serial.CopyFields(p.Key, p.Value, remap);
            root.transform.position = position ?? go.transform.position;
            root.transform.rotation = rotation ?? go.transform.rotation;
            AddToWorld(root);
            Lifecycle.Refresh(root);
            return comp != null ? remap[comp] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> remap, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name, false);
            g.layer = src.layer; g.tag = src.tag; g.selfActive = src.selfActive;
            var t = g.transform;
            remap[src] = g; remap[src.transform] = t;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            if (parent != null) { t.parentTr = parent; parent.children.Add(t); }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = Lifecycle.Create(c.GetType());
                n.go = g;
                if (c is Behaviour) ((Behaviour)n).enabledSelf = ((Behaviour)c).enabledSelf;
                g.components.Add(n);
                remap[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, t, remap, pairs);
            return g;
        }

        internal static void AddToWorld(GameObject g)
        {
            if (!g.inWorld) World.Add(g);
            foreach (var ch in g.transform.children) AddToWorld(ch.gameObject);
        }

        internal static void RemoveFromWorld(GameObject g)
        {
            if (g.inWorld) World.Remove(g);
            foreach (var ch in g.transform.children) RemoveFromWorld(ch.gameObject);
        }
    }
}
