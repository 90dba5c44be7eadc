// Stand-in for the CoolestTween kit (global: CoolestTween, CTweenConfig, CTween, CTEaseType, CTweenType). Tweens are
// advanced every frame by Time.deltaTime from a hidden runner object made on demand.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Linear is the only ease the scripts ask for, and the one every tween plays with.</summary>
public enum CTEaseType { Linear }

/// <summary>Once replays from the start on each repeat; PingPong plays forward and back in turn.</summary>
public enum CTweenType { Once, PingPong }

/// <summary>Chainable tween settings. repeatCount is the number of plays (each of the tween's duration); local
/// moves localPosition instead of position.</summary>
public class CTweenConfig
{
	internal bool local;
	internal CTweenType tweenType = CTweenType.Once;
	internal int repeatCount = 1;
	internal Action completeCallback;
	internal float delay;

	public CTweenConfig setLocal(bool local) { this.local = local; return this; }
	public CTweenConfig setEaseType(CTEaseType easeType) { return this; }
	public CTweenConfig setTweenType(CTweenType tweenType) { this.tweenType = tweenType; return this; }
	public CTweenConfig setRepeatCount(int repeatCount) { this.repeatCount = repeatCount; return this; }
	public CTweenConfig setCompleteCallback(Action completeCallback) { this.completeCallback = completeCallback; return this; }
	public CTweenConfig setDelay(float delay) { this.delay = delay; return this; }
}

/// <summary>One running tween of a transform's position, scale or euler angles (or only its z angle).</summary>
public class CTween
{
	internal enum Kind { Move, Scale, Rotate, RotateZ }

	internal readonly Transform target;
	readonly Kind kind;
	readonly CTweenConfig config;
	readonly float duration;
	Vector3 from, to;
	float time;
	bool started;
	internal bool done;

	internal CTween(Transform target, Kind kind, Vector3 to, float duration, CTweenConfig config)
	{
		this.target = target; this.kind = kind; this.to = to; this.duration = duration;
		this.config = config ?? new CTweenConfig();
	}

	Vector3 get()
	{
		switch (kind)
		{
			case Kind.Move: return config.local ? target.localPosition : target.position;
			case Kind.Scale: return target.localScale;
			default: return target.eulerAngles;
		}
	}

	void set(Vector3 v)
	{
		switch (kind)
		{
			case Kind.Move: if (config.local) target.localPosition = v; else target.position = v; break;
			case Kind.Scale: target.localScale = v; break;
			default: target.eulerAngles = v; break;
		}
	}

	/// <summary>Advances by dt; the start value is read when the delay is over. Returns true when finished.</summary>
	internal bool step(float dt)
	{
		time += dt;
		if (time < config.delay) return false;
		if (!started)
		{
			started = true;
			from = get();
			if (kind == Kind.RotateZ) to = new Vector3(from.x, from.y, to.z);
		}
		float plays = duration > 0f ? (time - config.delay) / duration : float.MaxValue;
		bool finished = plays >= config.repeatCount;
		int play = finished ? config.repeatCount - 1 : (int)plays;
		float f = finished ? 1f : plays - play;
		if (config.tweenType == CTweenType.PingPong && play % 2 == 1) f = 1f - f;
		set(from + (to - from) * f);
		return finished;
	}

	internal void complete() { if (config.completeCallback != null) config.completeCallback(); }
}

public static class CoolestTween
{
	/// <summary>The hidden object whose Update drives every tween; made again after a scene reset destroyed it.</summary>
	internal sealed class Runner : MonoBehaviour
	{
		internal readonly List<CTween> tweens = new List<CTween>();

		void Update()
		{
			foreach (CTween t in tweens.ToArray())
			{
				if (t.done) continue;
				if (t.target == null) t.done = true;
				else if (t.step(Time.deltaTime)) { t.done = true; t.complete(); }
			}
			tweens.RemoveAll(t => t.done);
		}
	}

	static Runner runner;

	static CTween add(Transform target, CTween.Kind kind, Vector3 to, float duration, CTweenConfig config)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("CoolestTweenRunner");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		CTween tween = new CTween(target, kind, to, duration, config);
		runner.tweens.Add(tween);
		return tween;
	}

	public static CTween moveTo(Transform target, Vector3 to, float duration, CTweenConfig config) { return add(target, CTween.Kind.Move, to, duration, config); }
	public static CTween scaleTo(Transform target, Vector3 to, float duration, CTweenConfig config) { return add(target, CTween.Kind.Scale, to, duration, config); }
	public static CTween rotateTo(Transform target, Vector3 toEuler, float duration, CTweenConfig config) { return add(target, CTween.Kind.Rotate, toEuler, duration, config); }
	public static CTween rotateZTo(Transform target, float toZ, float duration, CTweenConfig config) { return add(target, CTween.Kind.RotateZ, new Vector3(0f, 0f, toZ), duration, config); }

	/// <summary>Stops tweens without calling their complete callbacks.</summary>
	public static void stopAll()
	{
		if (runner == null) return;
		foreach (CTween t in runner.tweens) t.done = true;
	}

	public static void stopTweens(Transform target)
	{
		if (runner == null) return;
		foreach (CTween t in runner.tweens) if (t.target == target) t.done = true;
	}
}
