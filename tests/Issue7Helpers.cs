// Issue 7 helpers: puzzle prefabs built part by part, mouse drags and physics messages.
using System;
using UnityEngine;

public static class Issue7Helpers
{
	/// <summary>An inactive prefab root (no Awake while it is built); Seal registers it as an asset.</summary>
	public static T Root<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	public static T Seal<T>(T root) where T : Component
	{
		Host.RegisterPrefab("prefabs/" + Guid.NewGuid(), root.gameObject);
		root.gameObject.SetActive(true);
		return root;
	}

	/// <summary>A child object at a local position; components are added after parenting.</summary>
	public static GameObject Obj(Component parent, string name, float x, float y, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(Component parent, string name, float x = 0, float y = 0, params Type[] more) where T : Component
	{
		return Obj(parent, name, x, y, more).AddComponent<T>();
	}

	public static Transform At(Component parent, string name, float x, float y) { return Obj(parent, name, x, y).transform; }

	public static void Mouse(Vector3 world) { Host.MousePosition = Camera.main.WorldToScreenPoint(world); }

	public static void Send(Component c, string message, object arg = null)
	{
		if (arg == null) c.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else c.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A mouse drag of a world object onto a point, a frame per step.</summary>
	public static void DragTo(Component c, float x, float y)
	{
		Mouse(c.transform.position);
		Send(c, "OnMouseDown");
		Host.RunFrames(1);
		Mouse(new Vector3(x, y, 0));
		Send(c, "OnMouseDrag");
		Host.RunFrames(1);
		Send(c, "OnMouseUp");
		Host.RunFrames(1);
	}

	public static void DragTo(Component c, Component onto) { DragTo(c, onto.transform.position.x, onto.transform.position.y); }

	public static void Hit(Component c, Component other) { Hit(c, other.gameObject); }

	public static void Hit(Component c, GameObject other) { Send(c, "OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>())); }

	public static ShowPuzzle Show(PuzzleBase prefab, Action onComplete)
	{
		ShowPuzzle show = Scene.Shower(prefab);
		show.destroyOnComplete = false;
		show.PuzzleComplete += onComplete;
		return show;
	}

	public static void Near(Vector3 expected, Vector3 actual) { Xunit.Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual); }

	public static bool Logged(string text) { return Host.Logs.Exists(l => l.Contains(text)); }
}
