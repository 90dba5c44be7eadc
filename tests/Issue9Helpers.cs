// Issue 9 helpers: a walkable level with its HUD, task bars, world taps and inventory drags as the player makes them.
using System;
using UnityEngine;

public static class Issue9Helpers
{
	public static HudController Hud;
	public static TaskPopup Task;

	/// <summary>A level the player walks in (floor "1F", ground check, camera zoom), with HUD, task popup and task bars.</summary>
	public static void Level(string name = "Level1-1", GameObject hintBtn = null)
	{
		Scene.Level(name);
		BoxCollider2D floor = World.Add<BoxCollider2D>("1F");
		floor.gameObject.layer = 10;
		floor.size = new Vector2(200, 50);
		floor.transform.position = new Vector3(0, 0, 5);
		Scene.Player.groundCheck = Scene.Player.transform;
		Scene.Player.touchMask = (1 << 9) | (1 << 10);
		Scene.MainCamera.gameObject.AddComponent<CameraZoomOnTouch>();
		GameObject hud = new GameObject("Hud");
		hud.SetActive(false);
		hud.transform.parent = Scene.GuiCamera.transform;
		Hud = hud.AddComponent<HudController>();
		Hud.closeZoomedBtn = World.Add<UIButton>("CloseBtn", hud.transform);
		Hud.closeZoomedBtn.gameObject.AddComponent<BoxCollider>();
		Hud.closeZoomedBtn.onClick.Add(new EventDelegate(Hud, "OnZoomOutBtnPressed"));
		Hud.cameraZoomBtn = World.Add<UIButton>("ZoomBtn", hud.transform);
		Hud.pausePopup = World.Add<GamePausePopup>("Pause", hud.transform);
		Hud.hintBtn = hintBtn ?? new GameObject("HintBtn");
		Task = World.Add<TaskPopup>("TaskPopup", hud.transform);
		Task.coll = new GameObject("coll");
		Task.gameObject.SetActive(false);
		Hud.taskPopup = Task.gameObject;

		GameObject bar = new GameObject("TaskBar");
		bar.SetActive(false);
		TaskBar tb = bar.AddComponent<TaskBar>();
		tb.grid = World.Add<UIGrid>("Grid", bar.transform);
		tb.gridBack = World.Add<UISprite>("Back", bar.transform);
		tb.ownerSprite = World.Add<UI2DSprite>("Owner", bar.transform);
		tb.infoLbl = World.Add<UILabel>("Label", World.Add<Transform>("Info", bar.transform));
		tb.crossPref = Scene.Prefab("Cross", null, typeof(UI2DSprite)).GetComponent<UI2DSprite>();
		Host.RegisterPrefab("prefabs/TaskBar", bar);
		bar.SetActive(true);
		TaskBarManager bars = World.Add<TaskBarManager>("TaskBars", Scene.GuiCamera.transform);
		bars.grid = World.Add<UIGrid>("Grid", bars.transform);
		bars.taskPref = tb;
		hud.SetActive(true);
		BubbleWindow b = Scene.Player.messageBubble;
		b.label = World.Add<UILabel>("Text", b.transform);
		b.window = b.label.gameObject;
		Host.RunFrames(1);
	}

	/// <summary>The scene's picture popup (PicturePopup.current).</summary>
	public static PicturePopup Pictures()
	{
		GameObject go = new GameObject("PicturePopup");
		go.SetActive(false);
		go.transform.parent = Scene.GuiCamera.transform;
		PicturePopup p = go.AddComponent<PicturePopup>();
		p.container = World.Add<Transform>("Container", go.transform).gameObject;
		p.panelTween = World.Add<TweenScale>("Panel", p.container.transform);
		p.ui2DSprite = World.Add<UI2DSprite>("Sprite", p.panelTween.transform);
		go.SetActive(true);
		return p;
	}

	/// <summary>An inventory item prefab "Inventory/id" (icon sprite and collider) of the given use.</summary>
	public static GameObject Item(string id, Type use)
	{
		GameObject go = Scene.Prefab(id, "Inventory/" + id, typeof(UI2DSprite), typeof(BoxCollider), use);
		go.tag = "InventoryItem";
		return go;
	}

	/// <summary>A world object the player can tap or drop items on, at x; configure its logics, then activate it.</summary>
	public static GameObject Thing(string name, float x, params Type[] logics)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = "Interactive";
		go.layer = 9;
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<InteractiveObject>();
		foreach (Type t in logics) go.AddComponent(t);
		return go;
	}

	/// <summary>Runs a player action, then the frames of the walk it starts until the walk and its interaction end.</summary>
	static void Act(Action act)
	{
		bool started = false, done = false;
		Action s = () => started = true, d = () => done = true;
		Scene.Player.MoveStart += s;
		Scene.Player.MoveComplete += d;
		act();
		Host.RunFrames(1);
		Host.RunUntil(() => !started || done, 600);
		Scene.Player.MoveStart -= s;
		Scene.Player.MoveComplete -= d;
	}

	/// <summary>A tap on a world object: the player walks there and interacts.</summary>
	public static void Tap(GameObject target)
	{
		Host.MousePosition = Scene.MainCamera.WorldToScreenPoint(target.transform.position);
		Act(() => Host.SetMouseButton(0, true));
		Host.SetMouseButton(0, false);
	}

	/// <summary>Drags an inventory icon to a GUI point (NGUI drag messages) and drops it there.</summary>
	public static void Drop(string itemId, Vector3 guiPoint)
	{
		GameObject icon = Inventory.instance.getItemById(itemId);
		Camera gui = Scene.GuiCamera;
		Act(() =>
		{
			icon.SendMessage("OnDragStart");
			icon.SendMessage("OnDrag", (Vector2)(gui.WorldToScreenPoint(guiPoint) - gui.WorldToScreenPoint(icon.transform.position)));
			icon.SendMessage("OnDragEnd");
		});
	}

	public static void DropOn(string itemId, GameObject worldTarget) { Drop(itemId, Utils.MainToGui(worldTarget.transform.position)); }

	public static string Said(BubbleWindow bubble) { return bubble.window.activeSelf ? bubble.label.text : ""; }

	public static string Said() { return Said(Scene.Player.messageBubble); }
}
