// Stand-in for NGUI's event side (EventDelegate, UICamera, UIEventListener, UIButton, UIPopupList, UIInput);
// NGUI is not available on .NET.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>A call set in the inspector (target + method name) or from code (a callback).</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    /// <summary>Removed from its list after running once (static Execute).</summary>
    public bool oneShot;

    [NonSerialized] Callback mCallback;
    [NonSerialized] MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { Set(value, mMethodName); } }
    public string methodName { get { return mMethodName; } set { Set(mTarget, value); } }
    public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    void Set(Callback call)
    {
        mCallback = call; mMethod = null;
        mTarget = call == null ? null : call.Target as MonoBehaviour;
        mMethodName = mTarget == null || call == null ? null : call.Method.Name;
    }

    void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target; mMethodName = methodName; mCallback = null; mMethod = null;
    }

    /// <summary>Finds the method on the target's type, most-derived first, private ones included.</summary>
    void Cache()
    {
        if (mCallback != null || mMethod != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
                if (m.Name == mMethodName && (mMethod == null || m.GetParameters().Length < mMethod.GetParameters().Length)) mMethod = m;
        if (mMethod == null) Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        else if (mMethod.ReturnType == typeof(void) && mMethod.GetParameters().Length == 0)
            mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethod);
    }

    public bool Execute()
    {
        Cache();
        if (mCallback != null) { mCallback(); return true; }
        if (mMethod == null) return false;
        ParameterInfo[] ps = mMethod.GetParameters();
        var args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
        try { mMethod.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        var cb = obj as Callback;
        if (cb != null)
            return cb.Equals(mCallback) || (mTarget != null && ReferenceEquals(cb.Target, mTarget) && cb.Method.Name == mMethodName);
        var ed = obj as EventDelegate;
        if (ed == null) return false;
        if (mTarget == null && ed.mTarget == null) return mCallback != null && mCallback.Equals(ed.mCallback);
        return ReferenceEquals(mTarget, ed.mTarget) && mMethodName == ed.mMethodName;
    }

    public override int GetHashCode() { return 0; }

    /// <summary>Runs each delegate in order; one-shot ones are removed after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        var ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>Adds the callback unless an equal one is already there (then returns that one).</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        var ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        var copy = ev.mCallback != null && ev.mTarget == null ? new EventDelegate(ev.mCallback) : new EventDelegate(ev.mTarget, ev.mMethodName);
        copy.oneShot = oneShot;
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list != null)
            for (int i = 0; i < list.Count; i++)
                if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list != null)
            for (int i = 0; i < list.Count; i++)
                if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}

/// <summary>NGUI's event camera: the object under the pointer, as scripts read it.</summary>
public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    internal static void Clear() { hoveredObject = null; }
}

/// <summary>Forwards NGUI messages of its object to delegates.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    protected void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormalSprite;

    /// <summary>False when the component or its collider is off; setting it switches the collider (or the component when there is none).</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            if (col != null) return col.enabled;
            Collider2D c2d = GetComponent<Collider2D>();
            return c2d == null || c2d.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            Collider2D c2d = GetComponent<Collider2D>();
            if (col != null) col.enabled = value;
            else if (c2d != null) c2d.enabled = value;
            else enabled = value;
        }
    }

    /// <summary>Sprite shown in the normal state (the UISprite on the button).</summary>
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null) { UISprite sp = GetComponent<UISprite>(); if (sp != null) mNormalSprite = sp.spriteName; }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sp = GetComponent<UISprite>();
            if (sp != null) sp.spriteName = value;
        }
    }

    protected void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class UIPopupList : MonoBehaviour
{
    /// <summary>The list whose onChange is running.</summary>
    public static UIPopupList current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelectedItem;   // serialized as in NGUI: a prefab keeps its selection

    /// <summary>Selected item; setting a non-null value runs onChange.</summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;
            if (value == null || current == this) return;
            UIPopupList old = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = old; }
        }
    }
}

public class UIInput : MonoBehaviour
{
    string mValue = "";
    public string value { get { return mValue; } set { mValue = value ?? ""; } }
}
