/*
 * Builds puzzle prefabs in code and drives them through the test host. Root makes an inactive
 * root, and Part, Zone, Spot and Add hang children and interaction logic under it. Asset, or Done,
 * then registers the root and activates it, so all building has to happen between Root and Asset.
 * Open and Reopen bring a ShowPuzzle up and run a frame. Give, Drop and Mouse feed inventory items
 * and pointer positions in. Toast and Counter read results back: the HUD label text and how many
 * times PuzzleComplete was raised.
 */
using UnityEngine;

public static class Issue6Helpers
{
	/// <summary>
	/// Suffix for default prefab paths, raised on each default registration, so two roots named
	/// "Box" become "prefabs/Box0" and "prefabs/Box1". Being static, it keeps counting across tests
	/// in the same process.
	/// </summary>
	static int count;

	/// <summary>The root of a prefab being built: inactive, so nothing in it wakes until Asset registers it.</summary>
	public static T Root<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	public static T Asset<T>(T root, string path = null) where T : Component
	{
		// An explicit path, such as "Inventory/magnet", skips the counter entirely; only the
		// default path uses and increments it.
		Host.RegisterPrefab(path ?? "prefabs/" + root.name + count++, root.gameObject);
		root.gameObject.SetActive(true);
		return root;
	}

	public static ShowPuzzle Done(PuzzleBase root, string id = "1", Dict externalData = null)
	{
		// The root is registered under a default path and handed to Scene.Shower with the show id
		// (default "1") and optional external data.
		return Scene.Shower(Asset(root), id, externalData);
	}

	public static T Open<T>(ShowPuzzle show) where T : PuzzleBase
	{
		T puzzle = Scene.Open<T>(show);
		// One frame is run after opening, so the instance returned to the caller has been through
		// a frame before any assertion reads it.
		Host.RunFrames(1);
		return puzzle;
	}

	public static T Reopen<T>(ShowPuzzle show) where T : PuzzleBase
	{
		// Closing first and then opening the same ShowPuzzle is how tests check which state is
		// kept across a close.
		Scene.Close();
		return Open<T>(show);
	}

	public static T Part<T>(Component parent, string name, float x = 0, float y = 0) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		// GetComponent comes first because every GameObject already has a Transform, so
		// Part<Transform> returns that one; for other types the component is added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A zoomed interactive object (tag, layer, collider) that items can be dropped on.</summary>
	public static Transform Zone(Component parent, string name, float x = 0, float y = 0)
	{
		Transform t = Part<Transform>(parent, name, x, y);
		t.tag = "Interactive";
		t.gameObject.layer = LayerMask.NameToLayer("Interactive");
		t.gameObject.AddComponent<BoxCollider2D>();
		t.gameObject.AddComponent<InteractiveObject>().zoomed = true;
		return t;
	}

	public static T Spot<T>(Component parent, string name, string id, float x = 0, float y = 0) where T : InteractiveObjectLogic
	{
		// A Spot is a Zone with a logic component of type T that reacts to the given id.
		return Add<T>(Zone(parent, name, x, y), id);
	}

	public static T Add<T>(Component obj, string id, bool oneTime = true) where T : InteractiveObjectLogic
	{
		T logic = obj.gameObject.AddComponent<T>();
		// The id is an item id such as "net", or "Player" for logic that fires on a tap instead of
		// a drop.
		logic.interactWith = id;
		// oneTime defaults to true; tests pass false for triggers that must fire more than once.
		logic.OneTime = oneTime;
		return logic;
	}

	public static Sprite Sprite()
	{
		// Each call makes a new sprite over a blank 100x100 texture with a centred pivot, so tests
		// can tell sprites apart with Assert.Same.
		return UnityEngine.Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
	}

	public static Dict D(params object[] keyValues)
	{
		Dict d = new Dict();
		// Arguments are read in pairs as key and value, so D("weight", 3) gives one entry, weight
		// → 3. A key that is not a string fails the cast, and an odd argument count runs past the
		// end of the array.
		for (int i = 0; i < keyValues.Length; i += 2) d.Add((string)keyValues[i], keyValues[i + 1]);
		return d;
	}

	/// <summary>Icon prefabs of items the game code adds to the inventory.</summary>
	public static void Items(params string[] ids)
	{
		// Registers an InteractWithZoomed icon prefab for each id.
		foreach (string id in ids) Scene.ItemPrefab<InteractWithZoomed>(id);
	}

	public static GameObject Give(string id, Dict values = null)
	{
		// The icon prefab is registered before the item is added, and a frame is run before the
		// inventory object is looked up.
		Items(id);
		Inventory.instance.addToInventory(id, values);
		Host.RunFrames(1);
		return Item(id);
	}

	public static GameObject Item(string id)
	{
		return Inventory.instance.getItemById(id);
	}

	/// <summary>Drags the inventory icon over the target's screen spot and releases it there.</summary>
	public static void Drop(string id, Component target)
	{
		GameObject icon = Item(id);
		// A drag is simulated with messages: drag start, a move to the target's world position
		// converted to GUI space, drag end, then one frame.
		icon.SendMessage("OnDragStart");
		icon.transform.position = Utils.MainToGui(target.transform.position);
		icon.SendMessage("OnDragEnd");
		Host.RunFrames(1);
	}

	/// <summary>The pointer over a world point; like Unity's, its z is 0.</summary>
	public static void Mouse(Vector3 world)
	{
		// WorldToScreenPoint returns pixel coordinates; only x and y are passed on to the host.
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Host.MousePosition = new Vector3(screen.x, screen.y, 0);
	}

	/// <summary>
	/// Reads the first UILabel found under HudDialog.instance.
	/// </summary>
	public static string Toast { get { return HudDialog.instance.GetComponentInChildren<UILabel>().text; } }

	public static int[] Counter(ShowPuzzle show)
	{
		// A one-element array is returned instead of an int so that the handler and the test share
		// the same cell. Each PuzzleComplete raise adds one, and tests subscribe before Open.
		int[] n = new int[1];
		show.PuzzleComplete += () => n[0]++;
		return n;
	}
}
