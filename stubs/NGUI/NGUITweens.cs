// Stand-in for NGUI's tweens (AnimationOrTween, UITweener, TweenAlpha/Position/Scale/Rotation/Color/Width/Height);
// NGUI is not available on .NET. Linear easing only.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Forward = 1 }
}

/// <summary>
/// Runs while enabled: moves the factor by deltaTime/duration in the current direction and applies it.
/// At an end: Once stops, sets current = this and runs onFinished (forward and reverse); PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    /// <summary>Signed factor change per second (1/duration).</summary>
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Math.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    public AnimationOrTween.Direction direction
    {
        get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    protected virtual void Start() { Update(); }

    protected void Update()
    {
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)Math.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)Math.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            try { EventDelegate.Execute(onFinished); }
            finally { current = before; }
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    /// <summary>Applies the tweened value for the factor (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    /// <summary>Back to the start of the current direction (factor 0 forward, 1 reverse), applied at once.</summary>
    public void ResetToBeginning()
    {
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Adds (or reuses) the tween on the object and starts it forward from 0, once, over `duration`.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Math.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    protected static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
}

/// <summary>Tweens the alpha of the object's UIRect (widget or panel), else of its SpriteRenderer.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) return rect.alpha;
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            return sr != null ? sr.color.a : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) { rect.alpha = value; return; }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null) { Color c = sr.color; c.a = value; sr.color = c; }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Tweens transform.localRotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 e = Vector3.Lerp(from, to, factor);
        transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
    }
}

/// <summary>Tweens the colour of the object's UIWidget, else of its SpriteRenderer.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var c = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) { w.color = c; return; }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null) sr.color = c;
    }
}

/// <summary>Tweens the width of the object's UIWidget.</summary>
public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;
    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}

/// <summary>Tweens the height of the object's UIWidget.</summary>
public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;
    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}
