// Stand-in for Unity's UnityEngine.Object (engine not available on .NET): names, Unity-null, Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";
        public virtual string name { get { return objName; } set { objName = value ?? ""; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal virtual bool IsAlive { get { return !destroyed; } }
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && o.IsAlive; }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !IsAlive); }
        /// <summary>
        /// This stub hashes by reference, where Unity returns the object's instance ID; both stay
        /// fixed for the object's lifetime.
        /// </summary>
        public override int GetHashCode() { return base.GetHashCode(); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Lifecycle.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Lifecycle.DestroyNow(obj, true); }
        public static void DontDestroyOnLoad(Object target) { Lifecycle.KeepOnLoad(target); }
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { var all = World.FindAll(type, true); return all.Count > 0 ? all[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return World.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return World.FindAll(type, false).ToArray(); }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }
}
