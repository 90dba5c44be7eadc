// Issue 3 helpers: interactive scene objects, a floor to walk on, inventory icons and NGUI's drag messages.
using UnityEngine;

public static class Issue3Helpers
{
	public static int Layer(string name) { return LayerMask.NameToLayer(name); }

	/// <summary>A tappable scene object ("Interactive" tag and layer, 1x1 collider).</summary>
	public static InteractiveObject Io(string name, float x = 0, float y = 0, bool zoomed = false)
	{
		GameObject go = new GameObject(name);
		go.tag = "Interactive";
		go.layer = Layer("Interactive");
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		InteractiveObject io = go.AddComponent<InteractiveObject>();
		io.zoomed = zoomed;
		return io;
	}

	public static T Logic<T>(Component on, string with = "Player") where T : InteractiveObjectLogic
	{
		T logic = on.gameObject.AddComponent<T>();
		logic.interactWith = with;
		return logic;
	}

	/// <summary>A walkable floor ("<n>F...", FloorTouch layer) and the camera toggle the walk frees at its end.</summary>
	public static BoxCollider2D Floor(int n = 1, float y = 0, float width = 40)
	{
		GameObject go = new GameObject(n + "Floor");
		go.layer = Layer("FloorTouch");
		go.transform.position = new Vector3(0, y, 1);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, 6);
		if (Scene.MainCamera.GetComponent<CameraZoomOnTouch>() == null) Scene.MainCamera.gameObject.AddComponent<CameraZoomOnTouch>();
		Scene.Player.touchMask = 1 << Layer("FloorTouch") | 1 << Layer("Interactive");
		Scene.Player.interactiveMask = 1 << Layer("Interactive");
		Scene.Player.groundCheck = Scene.Player.transform;
		return box;
	}

	/// <summary>The player's speech bubble text (the scene's bubble gets a label).</summary>
	public static UILabel BubbleLabel()
	{
		BubbleWindow bubble = Scene.Player.messageBubble;
		if (bubble.label == null) bubble.label = World.Add<UILabel>("Text", bubble.transform);
		return bubble.label;
	}

	/// <summary>A tap on the screen over a main-camera world point (the engine's mouse button).</summary>
	public static void TapWorld(Vector3 world)
	{
		Host.MousePosition = Scene.MainCamera.WorldToScreenPoint(world);
		Host.SetMouseButton(0, true);
		Host.RunFrames(1);
		Host.SetMouseButton(0, false);
	}

	/// <summary>Turns a tree built in the world into a prefab (leaves the world, no further messages).</summary>
	public static T Asset<T>(T root, string path = null) where T : Component
	{
		Host.RegisterPrefab(path ?? "prefabs/" + root.name + System.Guid.NewGuid(), root.gameObject);
		root.gameObject.SetActive(true);
		return root;
	}

	/// <summary>An inactive object to build a prefab in (no messages until it is an asset).</summary>
	public static T Hidden<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		else go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>An InteractivePuzzle prefab whose parts are zoomed objects applied by a tap.</summary>
	public static InteractivePuzzle Steps(int parts, string id = "steps")
	{
		InteractivePuzzle puzzle = World.Add<InteractivePuzzle>(id);
		puzzle.objectId = id;
		puzzle.interactives = new InteractiveObjectLogic[parts];
		for (int i = 0; i < parts; i++)
		{
			InteractiveObject part = Io("part" + i, i * 2, 0, true);
			part.transform.parent = puzzle.transform;
			puzzle.interactives[i] = Logic<ApplyTrigger>(part);
		}
		return Asset(puzzle);
	}

	public static GameObject Item(string id, Dict values = null)
	{
		Singleton<Inventory>.instance.addToInventory(id, values);
		Host.RunFrames(1);
		return Singleton<Inventory>.instance.getItemById(id);
	}

	/// <summary>NGUI's drag of an inventory icon released over a main-camera world point.</summary>
	public static void Drop(GameObject icon, Vector3 world, System.Action during = null) { DropAt(icon, Utils.MainToGui(world), during); }

	/// <summary>NGUI's press, drag and release of an icon moved to a GUI-camera world point.</summary>
	public static void DropAt(GameObject icon, Vector3 gui, System.Action during = null)
	{
		icon.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		icon.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		icon.transform.position = gui;
		icon.SendMessage("OnDrag", Vector2.zero, SendMessageOptions.DontRequireReceiver);
		if (during != null) during();
		icon.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		icon.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(1);
	}

	public static bool Logged(string text) { return Host.Logs.Exists(l => l.Contains(text)); }
}
