// Issue 9 helpers: a walkable level with HUD and task bars, prefabs, taps and drags as a player makes them.
using System;
using UnityEngine;

public static class Issue9Helpers
{
	/// <summary>
	/// Level sets both fields. Begin clicks Task to dismiss the task popup.
	/// </summary>
	public static HudController Hud;
	public static TaskPopup Task;

	/// <summary>
	/// Adds a component on a new named child of parent.
	/// </summary>
	public static T K<T>(Component parent, string name) where T : Component { return World.Add<T>(name, parent.transform); }

	public static void Level(string name = "Level1-1")
	{
		Scene.Level(name);
		// The floor sits on layer 10 and interactive things on layer 9. The touch mask covers
		// both: (1 << 9) | (1 << 10) = 512 + 1024 = 1536.
		BoxCollider2D floor = World.Add<BoxCollider2D>("1F");
		floor.gameObject.layer = 10;
		floor.size = new Vector2(200, 50);
		floor.transform.position = new Vector3(0, 0, 5);
		Scene.Player.groundCheck = Scene.Player.transform;
		Scene.Player.touchMask = (1 << 9) | (1 << 10);
		Scene.MainCamera.gameObject.AddComponent<CameraZoomOnTouch>();
		Inventory.instance.grid.gameObject.layer = 8;
		BubbleWindow b = Scene.Player.messageBubble;
		b.window = (b.label = K<UILabel>(b, "Text")).gameObject;
		// The HUD stays inactive while its fields are filled. It is activated at the end so its
		// startup sees every reference, and then one frame runs.
		Hud = Root("Hud", typeof(HudController)).GetComponent<HudController>();
		Hud.closeZoomedBtn = Btn(Hud, "CloseBtn", Hud, "OnZoomOutBtnPressed");
		Hud.pausePopup = K<GamePausePopup>(Hud, "Pause");
		Hud.hintBtn = new GameObject("HintBtn");
		(Task = K<TaskPopup>(Hud, "TaskPopup")).coll = new GameObject("coll");
		(Hud.taskPopup = Task.gameObject).SetActive(false);
		TaskBar tb = Root("TaskBar", typeof(TaskBar)).GetComponent<TaskBar>();
		tb.grid = K<UIGrid>(tb, "Grid");
		tb.gridBack = K<UISprite>(tb, "Back");
		tb.ownerSprite = K<UI2DSprite>(tb, "Owner");
		tb.infoLbl = K<UILabel>(K<Transform>(tb, "Info"), "Label");
		// Prefab registers each root as "prefabs/<name>" and activates it. The task bar is
		// registered only after its parts are set.
		tb.crossPref = Prefab(Root("Cross", typeof(UI2DSprite))).GetComponent<UI2DSprite>();
		TaskBarManager bars = World.Add<TaskBarManager>("TaskBars", Scene.GuiCamera.transform);
		bars.grid = K<UIGrid>(bars, "Grid");
		bars.taskPref = Prefab(tb.gameObject).GetComponent<TaskBar>();
		Hud.gameObject.SetActive(true);
		Host.RunFrames(1);
	}

	// Inactive: Prefab(root) keeps it out of the world; SetActive starts it.
	public static GameObject Root(string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	public static T New<T>() where T : Component { return Root(typeof(T).Name, typeof(T)).GetComponent<T>(); }

	/// <summary>
	/// With no path given, Root("Hand") is registered as "prefabs/Hand".
	/// </summary>
	public static GameObject Prefab(GameObject root, string path = null)
	{
		Host.RegisterPrefab(path ?? "prefabs/" + root.name, root);
		root.SetActive(true);
		return root;
	}

	public static PicturePopup Pictures()
	{
		PicturePopup p = Root("PicturePopup", typeof(PicturePopup)).GetComponent<PicturePopup>();
		p.container = K<Transform>(p, "Container").gameObject;
		p.ui2DSprite = K<UI2DSprite>(p.panelTween = K<TweenScale>(p.container.transform, "Panel"), "Sprite");
		p.gameObject.SetActive(true);
		return p;
	}

	public static GameObject Hand() { return Prefab(Root("Hand")); }

	public static Sprite Pic() { return Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero); }

	/// <summary>
	/// Inventory items are registered under "Inventory/&lt;id&gt;" and tagged so that they are
	/// treated as inventory items.
	/// </summary>
	public static GameObject Item(string id, Type use)
	{
		GameObject go = Root(id, typeof(UI2DSprite), typeof(BoxCollider), use);
		go.tag = "InventoryItem";
		return Prefab(go, "Inventory/" + id);
	}

	public static UIButton Btn(Component parent, string name, MonoBehaviour target = null, string method = null)
	{
		UIButton b = K<UIButton>(parent, name);
		// The collider lets the button receive clicks. onClick is wired only when a target is
		// given.
		b.gameObject.AddComponent<BoxCollider>();
		if (target != null) b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	/// <summary>
	/// Things are built inactive on layer 9, the layer included in the player's touch mask. Adder
	/// activates its own; for the others, activation is left to the caller.
	/// </summary>
	public static GameObject Thing(string name, float x, params Type[] logics)
	{
		GameObject go = Root(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(InteractiveObject));
		go.tag = "Interactive";
		go.layer = 9;
		go.transform.position = new Vector3(x, 0, 0);
		foreach (Type t in logics) go.AddComponent(t);
		return go;
	}

	public static T Logic<T>(string name, float x) where T : Component { return Thing(name, x, typeof(T)).GetComponent<T>(); }

	public static GameObject Adder(string name, float x, string item)
	{
		GameObject go = Thing(name, x, typeof(AddToInventoryLogic));
		go.GetComponent<AddToInventoryLogic>().objectToAdd = item;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// The tutorial runs for 62 frames. When popup is true, the task popup is then clicked and 45
	/// more frames run.
	/// </summary>
	public static void Begin(Component tutorial, bool popup = true)
	{
		tutorial.gameObject.SetActive(true);
		Host.RunFrames(62);
		if (!popup) return;
		Task.SendMessage("OnClick");
		Host.RunFrames(45);
	}

	// An action and the walk it starts.
	static void Act(Action act)
	{
		bool started = false, done = false;
		Action s = () => started = true, d = () => done = true;
		Scene.Player.MoveStart += s;
		Scene.Player.MoveComplete += d;
		act();
		Host.RunFrames(1);
		// If the action starts no walk, this returns at once. Otherwise it waits up to 600 frames
		// for the walk to complete. The handlers are removed afterwards so repeated calls do not
		// pile up.
		Host.RunUntil(() => !started || done, 600);
		Host.RunFrames(1);
		Scene.Player.MoveStart -= s;
		Scene.Player.MoveComplete -= d;
	}

	public static void Tap(GameObject target)
	{
		// The mouse is placed over the target's screen point and held down during Act, then
		// released.
		Host.MousePosition = Scene.MainCamera.WorldToScreenPoint(target.transform.position);
		Act(() => Host.SetMouseButton(0, true));
		Host.SetMouseButton(0, false);
	}

	public static void Drop(string itemId, Vector3 guiPoint)
	{
		GameObject icon = Inventory.instance.getItemById(itemId);
		Camera gui = Scene.GuiCamera;
		Act(() =>
		{
			icon.SendMessage("OnDragStart");
			// The drag delta runs from the icon to the target point in GUI screen space, with z
			// dropped by the Vector2 cast.
			icon.SendMessage("OnDrag", (Vector2)(gui.WorldToScreenPoint(guiPoint) - gui.WorldToScreenPoint(icon.transform.position)));
			icon.SendMessage("OnDragEnd");
		});
	}

	/// <summary>
	/// The world position is first converted to GUI space.
	/// </summary>
	public static void DropOn(string itemId, Transform world) { Drop(itemId, Utils.MainToGui(world.position)); }

	public static GameObject Girl()
	{
		GameObject girl = Root("Girl");
		K<UILabel>(girl.transform, "Text").gameObject.AddComponent<TweenScale>();
		return Prefab(girl);
	}

	/// <summary>
	/// Finds the instantiated "Girl(Clone)" under the GUI camera and reads its label.
	/// </summary>
	public static string GirlSays() { return Scene.GuiCamera.transform.Find("Girl(Clone)").GetComponentInChildren<UILabel>().text; }

	public static MessageBubble Speech(GameObject root)
	{
		MessageBubble m = root.AddComponent<MessageBubble>();
		Transform bubble = K<Transform>(m, "Bubble");
		m.bubble = bubble.gameObject;
		(m.edge = K<Transform>(bubble, "Edge")).localPosition = new Vector3(2, 0, 0);
		(m.textMesh = K<TextMesh>(bubble, "Text")).gameObject.AddComponent<Renderer>();
		return m;
	}

	/// <summary>
	/// A hidden bubble reads as the empty string.
	/// </summary>
	public static string Said(BubbleWindow bubble) { return bubble.window.activeSelf ? bubble.label.text : ""; }

	public static string Said() { return Said(Scene.Player.messageBubble); }

	public static GameObject Icon(string id) { return Inventory.instance.getItemById(id); }
}
