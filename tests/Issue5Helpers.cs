// Issue 5 helpers: puzzle prefabs built from parts, opened through ShowPuzzle, played with the engine's mouse messages.
using System;
using System.Linq;
using UnityEngine;

public static class Issue5Helpers
{
	public static int Done;
	public static ShowPuzzle Show;
	const SendMessageOptions Opt = SendMessageOptions.DontRequireReceiver;

	/// <summary>A prefab root, inactive (no messages) while its parts are added.</summary>
	public static T Root<T>(params Type[] more) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		foreach (Type t in more) go.AddComponent(t);
		return go.AddComponent<T>();
	}

	public static T Part<T>(Component parent, string name, float x = 0, float y = 0, params Type[] more) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in more) go.AddComponent(t);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A zoomed interactive object that taps and dropped items reach.</summary>
	public static T Io<T>(Component parent, string name, string interactWith, float x = 0, float y = 0) where T : InteractiveObjectLogic
	{
		T logic = Part<T>(parent, name, x, y, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(InteractiveObject));
		logic.tag = "Interactive";
		logic.gameObject.layer = LayerMask.NameToLayer("Interactive");
		logic.GetComponent<InteractiveObject>().zoomed = true;
		logic.interactWith = interactWith;
		return logic;
	}

	/// <summary>An inventory item dropped on a zoomed object.</summary>
	public static void Use(Component target, string itemId)
	{
		target.GetComponent<InteractiveObject>().InteractWith(itemId);
		Host.RunFrames(1);
	}

	/// <summary>Registers the prefab and opens it through a new ShowPuzzle; Done counts its completions.</summary>
	public static T Open<T>(T prefab) where T : PuzzleBase
	{
		Host.RegisterPrefab("prefabs/" + Guid.NewGuid(), prefab.gameObject);
		prefab.gameObject.SetActive(true);
		Done = 0;
		Show = Scene.Shower(prefab);
		Show.PuzzleComplete += () => Done++;
		return Reopen<T>(false);
	}

	public static T Reopen<T>(bool close = true) where T : PuzzleBase
	{
		if (close) Scene.Close();
		T puzzle = Scene.Open<T>(Show);
		Host.RunFrames(1);
		return puzzle;
	}

	/// <summary>Routes on the puzzle: a triangle of bulbs 0-1-2 with a tail 2-3 (one stroke starts at 2 or 3); the restart
	/// button is wired as a scene does.</summary>
	public static RoutesPuzzle Routes(PuzzleBase host)
	{
		host.gameObject.AddComponent<LineRenderer>();
		RoutesPuzzle routes = host.gameObject.AddComponent<RoutesPuzzle>();
		routes.puzzle = host.gameObject;
		routes.restartBtn = Part<ForwardEvents>(host, "restart", 0, -3, typeof(BoxCollider2D)).transform;
		routes.restartBtn.GetComponent<ForwardEvents>().onMouseDown.Add(new EventDelegate(routes, "restart"));
		float[] x = { -1, 1, 0, 0 }, y = { 0, 0, 1, 2 };
		int[][] links = { new[] { 1, 2 }, new[] { 0, 2 }, new[] { 0, 1, 3 }, new[] { 2 } };
		routes.bulbs = new RoutesPuzzleBulb[4];
		for (int i = 0; i < 4; i++)
		{
			routes.bulbs[i] = Part<RoutesPuzzleBulb>(host, "bulb" + i, x[i], y[i], typeof(SpriteRenderer), typeof(CircleCollider2D));
			routes.bulbs[i].index = i;
			routes.bulbs[i].puzzle = routes;
		}
		for (int i = 0; i < 4; i++) routes.bulbs[i].neighbours = links[i].Select(j => routes.bulbs[j]).ToArray();
		return routes;
	}

	public static void Stroke(Component puzzle, params int[] bulbs)
	{
		foreach (int i in bulbs) Scene.Tap(puzzle.GetComponent<RoutesPuzzle>().bulbs[i]);
	}

	public static Sprite[] Sprites(int n)
	{
		Sprite[] sprites = new Sprite[n];
		for (int i = 0; i < n; i++) sprites[i] = Sprite.Create(new Texture2D(10, 10), new Rect(0, 0, 10, 10), new Vector2(0.5f, 0.5f));
		return sprites;
	}

	public static void Mouse(Vector3 world) { Host.MousePosition = Scene.MainCamera.WorldToScreenPoint(world); }

	/// <summary>Press on the object, drag through the world points, release.</summary>
	public static void DragTo(Component c, params Vector3[] path)
	{
		Mouse(c.transform.position);
		c.SendMessage("OnMouseDown", Opt);
		foreach (Vector3 p in path)
		{
			Mouse(p);
			c.SendMessage("OnMouseDrag", Opt);
			Host.RunFrames(1);
		}
		c.SendMessage("OnMouseUp", Opt);
		Host.RunFrames(1);
	}

	/// <summary>A point at the distance from the centre, degrees clockwise from twelve o'clock.</summary>
	public static Vector3 Clock(Component centre, float degrees, float distance = 2f)
	{
		double r = degrees * Math.PI / 180;
		return centre.transform.position + new Vector3((float)Math.Sin(r), (float)Math.Cos(r)) * distance;
	}
}
