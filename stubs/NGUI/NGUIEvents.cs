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

    [NonSerialized] Callback mCallback;
    [NonSerialized] MethodInfo mMethod;

    /// <summary>A MonoBehaviour's method is also kept as target + name, so a copy (Instantiate) calls the copy's.</summary>
    public EventDelegate(Callback call)
    {
        mCallback = call;
        mTarget = call.Target as MonoBehaviour;
        if (mTarget != null) mMethodName = call.Method.Name;
    }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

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

    public void Execute()
    {
        Cache();
        if (mCallback != null) { mCallback(); return; }
        if (mMethod == null) return;
        ParameterInfo[] ps = mMethod.GetParameters();
        var args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
        try { mMethod.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    /// <summary>Runs each delegate in order (a delegate may change the list while it runs).</summary>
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
            }
            ++i;
        }
    }

    /// <summary>Adds the callback unless it is already there (as a callback, or as its target and method name).</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        foreach (EventDelegate d in list)
            if (d != null && (callback.Equals(d.mCallback) || d.mTarget != null && ReferenceEquals(callback.Target, d.mTarget) && callback.Method.Name == d.mMethodName)) return;
        list.Add(new EventDelegate(callback));
    }
}

/// <summary>NGUI's event camera: the object under the pointer, as scripts read it (none: there is no pointer here).</summary>
public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
}

/// <summary>Forwards NGUI messages of its object to delegates.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    protected void OnClick() { if (onClick != null) onClick(gameObject); }
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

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

    /// <summary>Sprite shown in the normal state: sets the UISprite on the button.</summary>
    public string normalSprite
    {
        set
        {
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
    static UIPopupList current;   // the list whose onChange is running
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
    public string value { get; set; }
}
