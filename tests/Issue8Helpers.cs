// Issue 8 helpers: a level with the store, NGUI buttons as wired in the inspector, the HUD.
using System.IO;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using static World;

public static class Issue8Helpers
{
	/// <summary>
	/// The coin balance is read from the store inventory on each access.
	/// </summary>
	public static int Coins { get { return StoreInventory.GetItemBalance("currency_coin"); } }

	/// <summary>
	/// The store is initialized before any coins are given. A coins value of zero or less gives
	/// nothing.
	/// </summary>
	public static void Level(string name = "Level2-1", int coins = 0)
	{
		Scene.Level(name);
		SoomlaStore.Initialize(new PlayroomStoreAssets());
		if (coins > 0) StoreInventory.GiveItem("currency_coin", coins);
	}

	/// <summary>
	/// The object is created inactive, so the component's Awake waits until Wake. This lets fields
	/// be wired first.
	/// </summary>
	public static T Off<T>(string name, Object parent = null) where T : Component { return Go(name, parent, false).AddComponent<T>(); }

	public static GameObject Go(string name, Object parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = Tr(parent);
		return go;
	}

	/// <summary>
	/// A GameObject or Component maps to its transform and anything else, null included, maps to
	/// null. A null parent leaves the object at the scene root.
	/// </summary>
	public static Transform Tr(Object o) { return o is GameObject g ? g.transform : o is Component c ? c.transform : null; }

	public static UILabel Label(string name, Object parent) { return Add<UILabel>(name, Tr(parent)); }

	/// <summary>
	/// Wires onClick to a named method, as the inspector does.
	/// </summary>
	public static UIButton Btn(string name, MonoBehaviour target, string method, Object parent = null)
	{
		var b = Add<UIButton>(name, Tr(parent));
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	/// <summary>
	/// One frame runs after the click, so work the click starts gets a frame to act.
	/// </summary>
	public static void Click(Component c)
	{
		c.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frame();
	}

	public static void Click(Object parent, string child) { Click(Tr(parent).Find(child)); }

	public static void Frame() { Host.RunFrames(1); }

	public static void Wake(params Component[] all) { foreach (var c in all) c.gameObject.SetActive(true); }

	/// <summary>
	/// The frame count is ceil(s / FrameTime) + 1. For example, with FrameTime 0.25 Seconds(61)
	/// runs 245 frames and Seconds(1.5) runs 7.
	/// </summary>
	public static void Seconds(float s) { Host.RunFrames((int)System.Math.Ceiling(s / Host.FrameTime) + 1); }

	/// <summary>
	/// With no arguments, both Shown and Hidden return true.
	/// </summary>
	public static bool Shown(params GameObject[] all) { return System.Array.TrueForAll(all, g => g.activeSelf); }

	public static bool Hidden(params GameObject[] all) { return !System.Array.Exists(all, g => g.activeSelf); }

	public static WaterPuzzle Puzzle()
	{
		var p = Scene.Prefab("WaterPuzzle", null, typeof(WaterPuzzle)).GetComponent<WaterPuzzle>();
		p.objectId = "waterpuzzle";
		return p;
	}

	/// <summary>The level HUD and its popups (the end popup's buttons sit on the HUD).</summary>
	public static HudController Hud()
	{
		// The HUD is built inactive under the GUI camera and woken only at the end. NextBtn and
		// MenuBtn hang on the HUD but call the end popup.
		var hud = Off<HudController>("HUD", Scene.GuiCamera);
		var t = hud;
		hud.cameraZoomBtn = Btn("ZoomBtn", hud, "OnZoomBtnPressed", t);
		hud.closeZoomedBtn = Btn("CloseZoomBtn", hud, "OnZoomOutBtnPressed", t);
		Btn("PauseBtn", hud, "OnBackBtnPressed", t);
		Btn("RefillBtn", hud, "OnRefillBtnClick", t);
		hud.hintBtn = Go("HintBtn", t, false);
		hud.energyPanel = Go("EnergyPanel", t, false);
		hud.refillPopup = Go("RefillPopup", t, false);
		var task = Off<TaskPopup>("TaskPopup", t);
		task.coll = Go("TaskBlocker", t);
		hud.taskPopup = task.gameObject;
		hud.pausePopup = Off<GamePausePopup>("PausePopup", t);
		var end = Off<GameEndPopup>("GameEndPopup", t);
		end.refillPopup = hud.refillPopup;
		Add<UI2DSprite>("ItemSpritePos", end.transform);
		Go("ItemSprite", end, false).AddComponent<UI2DSprite>();
		Btn("NextBtn", end, "OnButtonDown", t);
		Btn("MenuBtn", end, "OnButtonDown", t);
		hud.winPopup = end.gameObject;
		var rating = Off<RatingDialog>("RatingDialog", t);
		rating.winPopup = end.gameObject;
		hud.ratingPopup = rating.gameObject;
		foreach (Component popup in new Component[] { hud.pausePopup, end, rating }) popup.gameObject.AddComponent<TweenScale>();
		Wake(hud);
		return hud;
	}

	public static EnergyUI Energy()
	{
		// Five key sprites switch between the key_on and key_off sprite names.
		var ui = Off<EnergyUI>("EnergyUI", Scene.GuiCamera);
		ui.key_active = "key_on";
		ui.key_deactive = "key_off";
		ui.keys = new UISprite[5];
		for (int i = 0; i < 5; i++) ui.keys[i] = Add<UISprite>("key" + i, ui.transform);
		ui.timerLabel = Label("Timer", ui);
		ui.addBtn = Btn("AddBtn", ui, "addMana", ui);
		ui.tempEnergyDescriptor = new GameEnergyDescriptor();
		Wake(ui);
		return ui;
	}
}

