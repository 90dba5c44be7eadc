// Test helpers: the objects a level scene holds (cameras, zoom container, player, inventory bar, toast),
// prefabs built as assets, and opening a puzzle the way the game does (ShowPuzzle.Apply).
using System;
using UnityEngine;

public static class Scene
{
	public static Camera MainCamera, GuiCamera;
	public static CharacterController Player;

	/// <summary>A fresh world holding what every level scene holds.</summary>
	public static void Level(string levelName = "Level1-1")
	{
		World.Fresh();
		Host.SetScenes("StartScene", "LevelsScene", levelName);
		Application.LoadLevel(levelName);
		MainCamera = World.Add<Camera>("Main Camera");
		MainCamera.tag = "MainCamera";
		MainCamera.transform.position = new Vector3(0, 0, -10);
		MainCamera.cullingMask = ~(1 << LayerMask.NameToLayer("GUI"));
		GuiCamera = World.Add<Camera>("UICamera");
		GuiCamera.gameObject.layer = LayerMask.NameToLayer("GUI");
		GuiCamera.cullingMask = 1 << LayerMask.NameToLayer("GUI");
		GuiCamera.orthographicSize = 1;
		GuiCamera.transform.position = new Vector3(100, 0, -10);
		World.Add<ZoomObjectContainer>("ZoomContainer");
		GameObject hud = new GameObject("HudDialog");
		hud.SetActive(false);
		hud.transform.parent = GuiCamera.transform;
		World.Add<UILabel>("Label", hud.transform);
		hud.AddComponent<HudDialog>();
		hud.SetActive(true);
		World.Add<BubbleWindow>("Bubble", GuiCamera.transform);

		GameObject player = new GameObject("Player");
		player.SetActive(false);
		player.tag = "Player";
		new GameObject("Model", typeof(Animator)).transform.parent = player.transform;
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<CharacterMovement>();
		Player = player.AddComponent<CharacterController>();
		player.SetActive(true);

		UIStretch bar = World.Add<UIStretch>("InventoryBar", GuiCamera.transform);
		UIScrollView scroll = World.Add<UIScrollView>("ScrollView", bar.transform);
		Inventory inventory = World.Add<Inventory>("Inventory", bar.transform);
		inventory.scrollView = scroll;
		inventory.grid = World.Add<UIGrid>("Grid", scroll.transform);
		foreach (Transform t in GuiCamera.GetComponentsInChildren<Transform>()) t.gameObject.layer = GuiCamera.gameObject.layer;
		Host.RunFrames(1);
	}

	/// <summary>A prefab: built outside the world (no Awake until instantiated), registered under the path if given.</summary>
	public static GameObject Prefab(string name, string path, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type type in components) go.AddComponent(type);
		Host.RegisterPrefab(path ?? "prefabs/" + name + Guid.NewGuid(), go);
		go.SetActive(true);
		return go;
	}

	/// <summary>The "Inventory/<id>" icon prefab of an item used by dragging it onto the scene or a zoomed puzzle.</summary>
	public static GameObject ItemPrefab<TUse>(string itemId) where TUse : InventoryItem
	{
		return Prefab(itemId, "Inventory/" + itemId, typeof(UITexture), typeof(BoxCollider), typeof(TUse));
	}

	/// <summary>Opens the puzzle prefab through a ShowPuzzle on a scene object, as a tap on it does.</summary>
	public static T Open<T>(ShowPuzzle show) where T : PuzzleBase
	{
		show.Apply(show.interactWith);
		return (T)show.puzzle;
	}

	public static ShowPuzzle Shower(PuzzleBase prefab, string id = "1", Dict externalData = null)
	{
		ShowPuzzle show = World.Add<ShowPuzzle>("showpuzzle,id=" + id);
		show.id = id;
		show.puzzlePrefab = prefab;
		show.OneTime = false;
		if (externalData != null) show.externalData = externalData;
		return show;
	}

	/// <summary>Closes the zoomed view as the HUD's close button does; ShowPuzzle keeps the puzzle's state.</summary>
	public static void Close()
	{
		ZoomObjectContainer.instance.DestroyContainedObject();
		Host.RunFrames(1);
	}

	/// <summary>A tap on a world object: the engine's mouse down and up messages.</summary>
	public static void Tap(Component target)
	{
		target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(1);
	}
}
