// Stand-in for Unity's player loop (engine not available on .NET): world registry, lifecycle messages, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Every GameObject in the world (scene objects, not assets), in creation order.
    internal static class World
    {
        /// <summary>
        /// Keeps the list of world objects and does the lifecycle work of the frame loop.
        /// Lifecycle.Refresh sends Awake, OnEnable and OnDisable as objects become live or stop
        /// being live, and queues Start for RunStarts. RunUpdate sends Update and LateUpdate to
        /// started components, and Destroy calls wait for RunDestroys near the end of the frame.
        /// Messages finds handlers by reflection and caches them per type, and Invokes holds timed
        /// calls that Run fires once they are due.
        /// </summary>
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal static void Add(GameObject g) { g.inWorld = true; all.Add(g); }
        internal static void Remove(GameObject g) { g.inWorld = false; all.Remove(g); }

        internal static List<Object> FindAll(Type type, bool first)
        {
            var l = new List<Object>();
            foreach (var g in all.ToArray())
            {
                if (!g.Live) continue;
                if (type.IsInstanceOfType(g)) l.Add(g);
                else foreach (var c in g.components) if (type.IsInstanceOfType(c) && c.IsAlive) l.Add(c);
                if (first && l.Count > 0) break;
            }
            return l;
        }

        internal static GameObject FindByName(string name)
        {
            if (name == null) return null;
            int slash = name.TrimStart('/').IndexOf('/');
            string first = slash < 0 ? name.TrimStart('/') : name.TrimStart('/').Substring(0, slash);
            bool rootOnly = name.StartsWith("/");
            foreach (var g in all.ToArray())
            {
                if (!g.Live || g.name != first || (rootOnly && g.transform.parent != null)) continue;
                if (slash < 0) return g;
                var t = g.transform.Find(name.TrimStart('/').Substring(slash + 1));
                if (t != null && t.gameObject.Live) return t.gameObject;
            }
            return null;
        }
    }

    // Awake / OnEnable / Start / OnDisable / OnDestroy bookkeeping and Destroy.
    internal static class Lifecycle
    {
        internal static readonly List<Component> pendingStarts = new List<Component>();
        struct PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

        internal static void Reset() { pendingStarts.Clear(); pendingDestroys.Clear(); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAbstract && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = Create(type);
            c.go = go;
            Serial.InitFields(c);
            go.components.Add(c);
            if (go.Live) RefreshComponent(c);
            return c;
        }

        internal static Component Create(Type type) { return (Component)Activator.CreateInstance(type, true); }

        // Brings a component's messages in line with its object's state.
        internal static void RefreshComponent(Component c)
        {
            if (c is Transform) return;
            bool live = c.IsAlive && c.go.Live;
            if (live && !c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
                live = c.IsAlive && c.go.Live;
            }
            bool want = live && c.WantsEnabled;
            if (want && !c.enableSent)
            {
                c.enableSent = true;
                if (!c.started && !c.startQueued) { c.startQueued = true; pendingStarts.Add(c); }
                Messages.Call(c, "OnEnable");
            }
            else if (!want && c.enableSent)
            {
                c.enableSent = false;
                Messages.Call(c, "OnDisable");
            }
        }

        // After SetActive, reparenting or entering the world: run the messages for the whole subtree.
        internal static void Refresh(GameObject go)
        {
            if (!go.inWorld || go.destroyed) return;
            foreach (var c in go.components.ToArray()) RefreshComponent(c);
            if (!go.Live) foreach (var c in go.components) if (c is MonoBehaviour) Coroutines.StopOwner((MonoBehaviour)c);
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (var c in batch)
                {
                    c.startQueued = false;
                    if (c.started || !c.IsAlive || !c.go.Live) continue;
                    if (!c.enableSent) continue;   // queued again by the next OnEnable
                    c.started = true;
                    Messages.Call(c, "Start");
                }
            }
        }

        // Update / LateUpdate for started, enabled components of active objects.
        internal static void RunUpdate(string message)
        {
            foreach (var g in World.all.ToArray())
            {
                if (!g.Live) continue;
                foreach (var c in g.components.ToArray())
                    if (c.started && c.enableSent && c.IsAlive && g.Live && Messages.Has(c.GetType(), message)) Messages.Call(c, message);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj == null) return;
            pendingDestroys.Add(new PendingDestroy { obj = obj, due = Loop.time + t });
        }

        internal static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroys.FindAll(d => d.due <= Loop.time + 1e-6);
                if (due.Count == 0) return;
                pendingDestroys.RemoveAll(d => d.due <= Loop.time + 1e-6);
                foreach (var d in due) DestroyNow(d.obj, true);
            }
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj == null) return;
            if (obj is GameObject) DestroyObject((GameObject)obj, messages);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component)
            {
                var c = (Component)obj;
                if (messages && c.enableSent) { c.enableSent = false; Messages.Call(c, "OnDisable"); }
                if (messages && c.awoken) Messages.Call(c, "OnDestroy");
                Kill(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject g, bool messages)
        {
            var list = new List<GameObject>();
            Collect(g, list);
            if (messages)
            {
                foreach (var o in list) foreach (var c in o.components.ToArray())
                    if (c.enableSent && !c.destroyed) { c.enableSent = false; Messages.Call(c, "OnDisable"); }
                foreach (var o in list) foreach (var c in o.components.ToArray())
                    if (c.awoken && !c.destroyed) Messages.Call(c, "OnDestroy");
            }
            if (g.destroyed) return;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            g.transform.parentTr = null;
            foreach (var o in list)
            {
                o.destroyed = true;
                foreach (var c in o.components) Kill(c);
                if (o.inWorld) World.Remove(o);
            }
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            if (g.destroyed) return;
            list.Add(g);
            foreach (var ch in g.transform.children) Collect(ch.gameObject, list);
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour) Coroutines.StopOwner((MonoBehaviour)c);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            // Marks the root even when given a child object, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.persistent = true;
        }
    }

    // Reflection message dispatch: the most-derived declaration wins, private methods included.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> plain = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Reset() { cache.Clear(); plain.Clear(); }

        static MethodInfo[] Candidates(Type type, string name)
        {
            MethodInfo[] r;
            if (cache.TryGetValue((type, name), out r)) return r;
            var l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
            return cache[(type, name)] = l.ToArray();
        }

        internal static bool Has(Type type, string name) { return Find(type, name, 0, null) != null; }

        internal static MethodInfo Find(Type type, string name, int argc, object arg)
        {
            MethodInfo r;
            if (argc == 0 && plain.TryGetValue((type, name), out r)) return r;
            r = null;
            foreach (var m in Candidates(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0 && argc == 0 || ps.Length == 1 && argc == 1 && Fits(arg, ps[0].ParameterType)) { r = m; break; }
            }
            if (argc == 0) plain[(type, name)] = r;
            return r == null && argc == 1 ? Find(type, name, 0, null) : r;
        }

        static bool Numeric(Type t) { return t.IsPrimitive && t != typeof(bool) && t != typeof(char) && t != typeof(IntPtr) && t != typeof(UIntPtr) || t == typeof(decimal); }

        internal static bool Fits(object arg, Type p)
        {
            if (arg == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
            if (p.IsInstanceOfType(arg)) return true;
            var u = Nullable.GetUnderlyingType(p) ?? p;
            return (Numeric(u) || u.IsEnum) && (Numeric(arg.GetType()) || arg.GetType().IsEnum);
        }

        internal static object Fit(object arg, Type p)
        {
            if (arg == null || p.IsInstanceOfType(arg)) return arg;
            var u = Nullable.GetUnderlyingType(p) ?? p;
            if (u.IsEnum) return Enum.ToObject(u, Convert.ChangeType(arg, Enum.GetUnderlyingType(u)));
            return Convert.ChangeType(arg.GetType().IsEnum ? Convert.ToInt64(arg) : arg, u);
        }

        internal static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(c, args);
                var e = r as IEnumerator;
                if (e != null && c is MonoBehaviour && c.IsAlive) ((MonoBehaviour)c).StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static bool Call(Component c, string name)
        {
            var m = Find(c.GetType(), name, 0, null);
            if (m == null) return false;
            Invoke(c, m, null);
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (go == null || !go.Live) return false;
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || !c.IsAlive) continue;
                var m = Find(c.GetType(), name, hasArg ? 1 : 0, arg);
                if (m == null) continue;
                any = true;
                Invoke(c, m, m.GetParameters().Length == 1 ? new[] { Fit(arg, m.GetParameters()[0].ParameterType) } : null);
            }
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }

        internal static void SendToAll(string name, object arg)
        {
            foreach (var g in World.all.ToArray()) Send(g, name, arg, arg != null, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Invoke.
    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string name; public double due; public bool dead; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Reset() { entries.Clear(); }
        internal static void Add(MonoBehaviour mb, string name, float time)
        {
            entries.Add(new Entry { owner = mb, name = name, due = Loop.time + time });
        }
        internal static void Cancel(MonoBehaviour mb, string name)
        {
            foreach (var e in entries) if (e.owner == mb && (name == null || e.name == name)) e.dead = true;
            entries.RemoveAll(e => e.dead);
        }
        internal static bool Any(MonoBehaviour mb, string name)
        {
            return entries.Exists(e => !e.dead && ReferenceEquals(e.owner, mb) && e.name == name);
        }
        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.dead || e.due > Loop.time + 1e-6) continue;
                e.dead = true;
                if (!e.owner.IsAlive) continue;
                var m = Messages.Find(e.owner.GetType(), e.name, 0, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Messages.Invoke(e.owner, m, null);
            }
            entries.RemoveAll(e => e.dead);
        }
    }
}
