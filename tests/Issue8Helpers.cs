// Issue 8 helpers: a level with the store, NGUI buttons wired as the inspector wires them, the HUD and the key bar.
using System.IO;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using static World;

public static class Issue8Helpers
{
	public static int Coins { get { return StoreInventory.GetItemBalance("currency_coin"); } }

	public static void Level(string name = "Level2-1", int coins = 0)
	{
		Scene.Level(name);
		Device();
		SoomlaStore.Initialize(new PlayroomStoreAssets());
		if (coins > 0) StoreInventory.GiveItem("currency_coin", coins);
	}

	/// <summary>As a new process on this device: hint and user data folders (statics set on the first run) point here, and
	/// GameEvents holds no handlers of an earlier world's objects.</summary>
	public static void Device()
	{
		const BindingFlags s = BindingFlags.NonPublic | BindingFlags.Static;
		foreach (FieldInfo f in typeof(GameEvents).GetFields(s)) if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		typeof(LevelHintsData).GetField("dataFolder", s).SetValue(null, Path.Combine(Application.persistentDataPath, "hintsData"));
		typeof(UserData).GetField("_userDataFolder", s).SetValue(null, null);
		typeof(UserData).GetField("_instance", s).SetValue(null, null);
	}

	/// <summary>An object that has not woken yet, so its fields can be wired first.</summary>
	public static T Off<T>(string name, Object parent = null) where T : Component { return Go(name, parent, false).AddComponent<T>(); }

	public static GameObject Go(string name, Object parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = Tr(parent);
		return go;
	}

	/// <summary>The transform of a GameObject or component (null for null).</summary>
	public static Transform Tr(Object o) { return o is GameObject ? ((GameObject)o).transform : o ? ((Component)o).transform : null; }

	public static UILabel Label(string name, Object parent) { return Add<UILabel>(name, Tr(parent)); }

	public static UIButton Btn(string name, MonoBehaviour target, string method, Object parent = null)
	{
		UIButton b = Add<UIButton>(name, Tr(parent));
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	public static void Click(Component c)
	{
		c.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(1);
	}

	public static void Click(Object parent, string child) { Click(Tr(parent).Find(child)); }

	public static void Frame() { Host.RunFrames(1); }

	public static void Seconds(float s) { Host.RunFrames((int)System.Math.Ceiling(s / Host.FrameTime) + 1); }

	public static bool Shown(params GameObject[] all) { foreach (GameObject g in all) if (!g.activeSelf) return false; return true; }

	public static bool Hidden(params GameObject[] all) { foreach (GameObject g in all) if (g.activeSelf) return false; return true; }

	public static WaterPuzzle Puzzle()
	{
		WaterPuzzle p = Scene.Prefab("WaterPuzzle", null, typeof(WaterPuzzle)).GetComponent<WaterPuzzle>();
		p.objectId = "waterpuzzle";
		return p;
	}

	/// <summary>The level HUD: zoom, pause and refill buttons, task, pause, rating and end popups (end popup buttons on the HUD).</summary>
	public static HudController Hud()
	{
		HudController hud = Off<HudController>("HUD", Scene.GuiCamera.transform);
		Transform t = hud.transform;
		hud.cameraZoomBtn = Btn("ZoomBtn", hud, "OnZoomBtnPressed", t);
		hud.closeZoomedBtn = Btn("CloseZoomBtn", hud, "OnZoomOutBtnPressed", t);
		Btn("PauseBtn", hud, "OnBackBtnPressed", t);
		Btn("RefillBtn", hud, "OnRefillBtnClick", t);
		hud.hintBtn = Go("HintBtn", t, false);
		hud.energyPanel = Go("EnergyPanel", t, false);
		hud.refillPopup = Go("RefillPopup", t, false);
		TaskPopup task = Off<TaskPopup>("TaskPopup", t);
		task.coll = Go("TaskBlocker", t);
		hud.taskPopup = task.gameObject;
		hud.pausePopup = Off<GamePausePopup>("PausePopup", t);
		GameEndPopup end = Off<GameEndPopup>("GameEndPopup", t);
		end.refillPopup = hud.refillPopup;
		Add<UI2DSprite>("ItemSpritePos", end.transform);
		Go("ItemSprite", end.transform, false).AddComponent<UI2DSprite>();
		Btn("NextBtn", end, "OnButtonDown", t);
		Btn("MenuBtn", end, "OnButtonDown", t);
		hud.winPopup = end.gameObject;
		RatingDialog rating = Off<RatingDialog>("RatingDialog", t);
		rating.winPopup = end.gameObject;
		hud.ratingPopup = rating.gameObject;
		foreach (Component popup in new Component[] { hud.pausePopup, end, rating }) popup.gameObject.AddComponent<TweenScale>();
		hud.gameObject.SetActive(true);
		return hud;
	}

	/// <summary>The key bar with five keys; with no GameEnergy in the scene it starts one.</summary>
	public static EnergyUI Energy()
	{
		EnergyUI ui = Off<EnergyUI>("EnergyUI", Scene.GuiCamera.transform);
		ui.key_active = "key_on";
		ui.key_deactive = "key_off";
		ui.keys = new UISprite[5];
		for (int i = 0; i < 5; i++) ui.keys[i] = Add<UISprite>("key" + i, ui.transform);
		ui.timerLabel = Label("Timer", ui.transform);
		ui.addBtn = Btn("AddBtn", ui, "addMana", ui.transform);
		ui.tempEnergyDescriptor = new GameEnergyDescriptor();
		ui.gameObject.SetActive(true);
		return ui;
	}
}
