// Stand-in for Unity's UnityEngine.GameObject (engine not available on .NET): components, activation, tags, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates GameObject with a plain component list whose first entry is the Transform.
    /// Activation changes go through Lifecycle.Refresh, lookups skip destroyed components, and
    /// messages go through Messages. The tag setter and FindGameObjectWithTag accept any string,
    /// and layer accepts any int. Unity instead rejects tags that are not defined and layers
    /// outside 0 to 31.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inWorld, persistent;
        internal bool selfActive = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool intoWorld)
        {
            objName = name ?? "";
            tr = new Transform();
            tr.go = this;
            this.components.Add(tr);
            if (intoWorld) World.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (tr.parent == null || tr.parent.go.activeInHierarchy); } }
        internal bool Live { get { return inWorld && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Lifecycle.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Lifecycle.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Convert<T>(Collect(typeof(T), false, false, true)); }
        public T GetComponentInChildren<T>() { var l = Collect(typeof(T), true, false, false); return l.Count > 0 ? (T)(object)l[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Convert<T>(Collect(typeof(T), true, includeInactive, true)); }
        public T GetComponentInParent<T>()
        {
            var type = typeof(T);
            for (var t = tr; t != null; t = t.parent)
            {
                if (!t.go.activeInHierarchy) continue;
                var c = t.go.GetComponent(type);
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        internal List<Component> Collect(Type type, bool children, bool includeInactive, bool all)
        {
            var l = new List<Component>();
            CollectInto(l, type, children, includeInactive || !children, all);
            return l;
        }
        void CollectInto(List<Component> l, Type type, bool children, bool includeInactive, bool all)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) { l.Add(c); if (!all) return; }
            if (children)
                foreach (var ch in tr.children) { ch.go.CollectInto(l, type, true, includeInactive, all); if (!all && l.Count > 0) return; }
        }
        static T[] Convert<T>(List<Component> l) { var a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = Broadcast(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object value)
        {
            bool any = Messages.Send(this, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
            foreach (var ch in tr.children.ToArray()) any |= ch.go.Broadcast(methodName, value);
            return any;
        }

        public static GameObject Find(string name) { return World.FindByName(name); }
        public static GameObject FindGameObjectWithTag(string tag) { return World.all.Find(g => g.Live && g.tag == tag); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
