// Issue 4 helpers: puzzle prefabs built as assets, opened and reopened through a ShowPuzzle, taps and mouse drags.
using System;
using System.Reflection;
using UnityEngine;

public static class Issue4Helpers
{
	public static int Done;
	public static ShowPuzzle Show;

	/// <summary>A level scene; GameEvents handlers left by destroyed objects of earlier tests are dropped (a new process has none).</summary>
	public static void Level()
	{
		foreach (FieldInfo f in typeof(GameEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
		Scene.Level();
		Done = 0;
	}

	/// <summary>An asset: built while inactive (nothing wakes), then registered so it stays out of the world.</summary>
	public static T Prefab<T>(Action<T> build) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T root = go.AddComponent<T>();
		build(root);
		Host.RegisterPrefab("prefabs/" + Guid.NewGuid(), go);
		go.SetActive(true);
		return root;
	}

	public static GameObject Go(Component parent, string name, float x = 0, float y = 0, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(Component parent, string name = null, float x = 0, float y = 0, params Type[] more) where T : Component
	{
		GameObject go = Go(parent, name ?? typeof(T).Name, x, y, more);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A text with the renderer the scripts reach through textMesh.renderer.</summary>
	public static TextMesh Text(Component parent, string name = "txt") { return Add<TextMesh>(parent, name, 0, 0, typeof(Renderer)); }

	public static Sprite Spr(float w = 1, float h = 1) { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, w * 100, h * 100), new Vector2(.5f, .5f)); }

	public static Dict Data(params object[] kv)
	{
		Dict d = new Dict();
		for (int i = 0; i < kv.Length; i += 2) d.Add((string)kv[i], kv[i + 1]);
		return d;
	}

	public static T Open<T>(T prefab, Dict data = null, Action<ShowPuzzle> setup = null) where T : PuzzleBase
	{
		Show = Scene.Shower(prefab, "1", data);
		Show.PuzzleComplete += () => Done++;
		if (setup != null) setup(Show);
		return Reopen<T>();
	}

	public static T Reopen<T>(bool close = false) where T : PuzzleBase
	{
		if (close) Scene.Close();
		T p = Scene.Open<T>(Show);
		Host.RunFrames(1);
		return p;
	}

	public static void Tap(Component c, int times = 1) { for (int i = 0; i < times; i++) Scene.Tap(c); }

	/// <summary>Taps the children of the puzzle with these names.</summary>
	public static void Press(Component puzzle, params string[] names) { foreach (string n in names) Tap(puzzle.transform.Find(n)); }

	public static TouchNumber Dial(Component parent, string values, float x = 0)
	{
		TouchNumber n = Add<TouchNumber>(parent, "dial", x, 0, typeof(Renderer));
		n.allowedValues = values;
		n.textMesh = Text(n);
		return n;
	}

	public static void Near(Vector3 expected, Vector3 actual) { Xunit.Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

	/// <summary>NGUI's drag of an inventory icon released over a main-camera world point.</summary>
	public static void DropItem(string id, Vector3 world)
	{
		GameObject icon = Singleton<Inventory>.instance.getItemById(id);
		icon.SendMessage("OnDragStart");
		icon.transform.position = Utils.MainToGui(world);
		icon.SendMessage("OnDragEnd");
		Host.RunFrames(1);
	}

	/// <summary>A mouse drag: press on the object, move the pointer to the world point, release.</summary>
	public static void DragTo(Component c, float x, float y)
	{
		Host.MousePosition = Camera.main.WorldToScreenPoint(c.transform.position);
		c.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		Host.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));
		c.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
		c.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(1);
	}
}
