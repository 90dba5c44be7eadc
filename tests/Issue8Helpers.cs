// Issue 8 helpers: a level with the store, NGUI buttons wired as the inspector wires them, and the HUD with its popups.
using System.IO;
using System.Reflection;
using Soomla.Store;
using UnityEngine;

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

	/// <summary>LevelHintsData and UserData keep their folders in statics set on the process's first run: point them at this device.</summary>
	public static void Device()
	{
		const BindingFlags s = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(LevelHintsData).GetField("dataFolder", s).SetValue(null, Path.Combine(Application.persistentDataPath, "hintsData"));
		typeof(UserData).GetField("_userDataFolder", s).SetValue(null, null);
	}

	/// <summary>An object that has not woken yet, so its fields can be wired first.</summary>
	public static T Off<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = Go(name, parent, false);
		return go.AddComponent<T>();
	}

	public static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static UILabel Label(string name, Transform parent) { return World.Add<UILabel>(name, parent); }

	public static UIButton Btn(string name, MonoBehaviour target, string method, Transform parent = null)
	{
		UIButton b = World.Add<UIButton>(name, parent);
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	public static void Click(Component c)
	{
		c.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(1);
	}

	public static void Click(Transform parent, string child) { Click(parent.Find(child)); }

	public static void Seconds(float s) { Host.RunFrames((int)System.Math.Ceiling(s / Host.FrameTime) + 1); }

	public static WaterPuzzle Puzzle()
	{
		WaterPuzzle p = Scene.Prefab("WaterPuzzle", null, typeof(WaterPuzzle)).GetComponent<WaterPuzzle>();
		p.objectId = "waterpuzzle";
		return p;
	}

	/// <summary>The level HUD: zoom, pause and refill buttons, task, pause, rating and end popups.</summary>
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
		hud.pausePopup.gameObject.AddComponent<TweenScale>();
		GameEndPopup end = Off<GameEndPopup>("GameEndPopup", t);
		end.gameObject.AddComponent<TweenScale>();
		end.refillPopup = hud.refillPopup;
		World.Add<UI2DSprite>("ItemSpritePos", end.transform);
		Go("ItemSprite", end.transform, false).AddComponent<UI2DSprite>();
		Btn("NextBtn", end, "OnButtonDown", t);
		Btn("MenuBtn", end, "OnButtonDown", t);
		hud.winPopup = end.gameObject;
		RatingDialog rating = Off<RatingDialog>("RatingDialog", t);
		rating.gameObject.AddComponent<TweenScale>();
		rating.winPopup = end.gameObject;
		hud.ratingPopup = rating.gameObject;
		hud.gameObject.SetActive(true);
		return hud;
	}
}
