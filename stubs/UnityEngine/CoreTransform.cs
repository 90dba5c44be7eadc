// Stand-in for Unity's UnityEngine.Transform (engine not available on .NET): hierarchy and parent-chain TRS.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            // Only this getter checks for destruction, and it throws InvalidOperationException,
            // where Unity throws MissingReferenceException on any access to a destroyed transform.
            get { if (destroyed) throw new System.InvalidOperationException("The object of type 'Transform' has been destroyed but you are still trying to access it."); return parentTr == null ? lp : parentTr.TransformPoint(lp); }
            set { lp = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTr == null ? lr : parentTr.rotation * lr; }
            set { lr = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This multiplies the local scales up the parent chain and ignores rotation, so under a
        /// rotated, non-uniformly scaled parent it can differ from Unity's lossyScale, which
        /// accounts for that skew.
        /// </summary>
        public Vector3 lossyScale { get { return parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parentTr == null ? p : parentTr.InverseTransformPoint(p);
            v = Quaternion.Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // Translate and Rotate act in the transform's own space (Unity's default, Space.Self).
        public void Translate(Vector3 t) { position += TransformDirection(t); }
        public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }
        public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTr; }
            set
            {
                var p = value;
                if (ReferenceEquals(p, parentTr)) return;
                for (var t = p; t != null; t = t.parentTr) if (t == this) return;
                Vector3 wp = position, wsc = lossyScale;
                Quaternion wr = rotation;
                if (parentTr != null) parentTr.children.Remove(this);
                parentTr = p;
                if (p != null) p.children.Add(this);
                position = wp; rotation = wr;
                if (p == null) ls = wsc;
                else { var ps = p.lossyScale; ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z)); }
                if (go != null) Lifecycle.Refresh(go);
            }
        }
        public Transform root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
