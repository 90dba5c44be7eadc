/*
 * Tests whole-level flows from start to finish: HUD popups, finishing a level at the final lock,
 * moving on to the next level, spending keys to unlock, buying a paid level and the rating dialog.
 * Each test builds its scene with the shared helpers, wakes objects after their fields are set,
 * and drives them with clicks, frames and simulated seconds. It then checks visible objects, the
 * loaded level name and saved user data. EndLevel and LevelSelect provide the two usual starting
 * points. UnlockPopupPrefab must run before any click that opens the unlock popup, because it
 * registers that prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Issue8Helpers;
using static World;
using static Xunit.Assert;

public class Issue8LevelFlowTests
{
	[Fact]
	public void HudOpensAndClosesZoomTaskRefillAndPausePopups()
	{
		Level();
		Add<GameController>();
		var hud = Hud();
		// One frame lets the controllers start, and that is what shows the task popup checked
		// below.
		Frame();
		var task = hud.taskPopup.GetComponent<TaskPopup>();
		int closed = 0;
		// Counting the close events shows that a single click raises OnPopupClosed exactly once.
		task.OnPopupClosed += () => closed++;
		True(task.gameObject.activeSelf);
		Click(task);
		True(closed == 1 && Hidden(task.gameObject, task.coll));
		// Opening a puzzle zoom puts the HUD in zoomed mode: the close and hint buttons appear and
		// the camera-zoom button hides.
		Scene.Open<WaterPuzzle>(Scene.Shower(Puzzle()));
		True(Shown(hud.closeZoomedBtn.gameObject, hud.hintBtn) && Hidden(hud.cameraZoomBtn.gameObject));
		Click(hud.closeZoomedBtn);
		True(ZoomObjectContainer.instance.zoomedObject == null && Hidden(hud.closeZoomedBtn.gameObject, hud.hintBtn));
		Click(hud, "RefillBtn");
		True(hud.refillPopup.activeSelf);
		var pause = hud.pausePopup;
		var paused = new List<bool>();
		// Every report from the pause popup is kept in order, so the final check can compare the
		// whole sequence across the pause, resume, pause and menu clicks.
		pause.OnPouseButtonClick += paused.Add;
		Click(hud, "PauseBtn");
		True(pause.gameObject.activeSelf);
		Click(Btn("ResumeBtn", pause, "OnButtonDown", pause));
		Click(hud, "PauseBtn");
		Click(Btn("MenuBtn", pause, "OnButtonDown", pause));
		// A single tuple checks both the scene loaded by Menu and the three pause reports.
		Equal(("LevelsScene", "True False True"), (Application.loadedLevelName, string.Join(" ", paused)));
		NoErrors();
	}

	/// <summary>
	/// The scene list runs start, level select, the current level and the next one, and both the
	/// host and ReadSceneNames get the same array. With the defaults, Level2-1 is the finished
	/// level and Level2-2 is the one after it.
	/// </summary>
	static HudController EndLevel(string level = "Level2-1", string next = "Level2-2")
	{
		Level(level);
		string[] scenes = { "StartScene", "LevelsScene", level, next };
		Host.SetScenes(scenes);
		Add<ReadSceneNames>().scenes = scenes;
		Add<GameController>();
		return Hud();
	}

	[Fact]
	public void FinalLockEndsTheLevelWithTheEndPopup()
	{
		var hud = EndLevel();
		// The key prefab sits at "Inventory/doorkey" so that addToInventory can build it. Its
		// sprite is checked later against the item the win popup flies.
		var key = Scene.Prefab("doorkey", "Inventory/doorkey", typeof(UI2DSprite), typeof(BoxCollider), typeof(InteractWith)).GetComponent<UI2DSprite>();
		key.sprite2D = Sprite.Create(null, new Rect(0, 0, 8, 8), Vector2.zero);
		Inventory.instance.addToInventory("doorkey");
		// The door is built inactive, tagged and layered as interactive, and given FinalLock. Only
		// then is it woken, so FinalLock starts with these settings in place.
		var door = Off<InteractiveObject>("ExitDoor");
		door.tag = "Interactive";
		door.gameObject.layer = LayerMask.NameToLayer("Interactive");
		door.gameObject.AddComponent<FinalLock>();
		Wake(door);
		int completed = 0;
		GameEvents.onLevelComplete += () => completed++;
		door.InteractWith("Player");
		// The timing is staged: at 1.5 s the level is complete and only the energy panel shows.
		// One second later the win popup is up. After a further second the flown item is visible
		// and the key is gone from the inventory.
		Seconds(1.5f);
		Equal((1, LevelState.Completed), (completed, UserData.instance.GetLevelState("Level2-1")));
		True(hud.energyPanel.activeSelf && !hud.winPopup.activeSelf);
		Seconds(1);
		var flying = hud.winPopup.transform.Find("ItemSprite");
		True(hud.winPopup.activeSelf);
		Same(key.sprite2D, flying.GetComponent<UI2DSprite>().sprite2D);
		Seconds(1);
		True(flying.gameObject.activeSelf && Inventory.instance.getItemById("doorkey") == null);
		Click(hud, "MenuBtn");
		Equal("LevelsScene", Application.loadedLevelName);
		NoErrors();
	}

	static void UnlockPopupPrefab()
	{
		// The button and label arrays keep a fixed order: use before cancel, title before key
		// count. The "{0}" in the title is filled with "2-2" when the popup opens for Level2-2.
		var p = Off<Popup>("UnlockLevelPopup");
		var use = Btn("UseBtn", p, "OnBtnClick", p);
		Add<UI2DSprite>("keysprite", use.transform);
		var title = Label("TitleLabel", p);
		title.text = "Unlock level {0}?";
		title.gameObject.AddComponent<UILocalize>();
		p.buttons = new[] { use, Btn("CancelBtn", p, "OnBtnClick", p) };
		p.labels = new[] { title, Label("KeyLabel", p) };
		Host.RegisterPrefab("UnlockLevelPopup", p.gameObject);
		Wake(p);
	}

	[Fact]
	public void NextToALockedLevelSpendsAKey()
	{
		var hud = EndLevel();
		// The win popup needs a key prefab to animate the key it spends.
		hud.winPopup.GetComponent<GameEndPopup>().keyPrefab = Scene.Prefab("FlyingKey", null, typeof(UI2DSprite), typeof(TweenWidth), typeof(TweenHeight));
		UnlockPopupPrefab();
		Energy();
		Frame();
		Click(hud, "NextBtn");
		var popup = Object.FindObjectOfType<Popup>();
		Equal(("Unlock level 2-2?", "1"), (popup.getLabel("TitleLabel").text, popup.getLabel("KeyLabel").text));
		// With all keys spent, Use opens the refill popup and leaves the level locked. Once 5 are
		// restored, the one key the label asks for is spent, leaving 4, and Level2-2 loads.
		GameEnergy.instance.UseMana(5);
		Click(popup.getButton("UseBtn"));
		True(hud.refillPopup.activeSelf);
		Equal(LevelState.Locked, UserData.instance.GetLevelState("Level2-2"));
		GameEnergy.instance.AddMana(5);
		Click(popup.getButton("UseBtn"));
		Equal(("Level2-2", 4, LevelState.Unlocked), (Application.loadedLevelName, GameEnergy.instance.Manas, UserData.instance.GetLevelState("Level2-2")));
		NoErrors();
	}

	/// <summary>The level-select scene: "L<c>-<n>" buttons in chapter containers, each with its completed mark, lock, key and price.</summary>
	static LevelsUIManager LevelSelect(params string[] completed)
	{
		Fresh();
		// StartUp.Run must report success before the level-select objects are built on the GUI
		// camera.
		PlayerPrefs.SetInt("firstTime", 1);
		True(StartUp.Run());
		Scene.GuiCamera = Add<Camera>("UICamera");
		Scene.GuiCamera.gameObject.layer = LayerMask.NameToLayer("GUI");
		Energy();
		foreach (string name in completed) UserData.instance.LevelCompleted(name);
		// The second character of each name picks the container, so "L2-3" goes under "Chapter2"
		// and "L1-10" under "Chapter1".
		foreach (string name in new[] { "L1-10", "L2-2", "L2-3" })
		{
			var button = Add<UIButton>(name, Go("Chapter" + name[1], Scene.GuiCamera).transform);
			button.gameObject.AddComponent<BoxCollider>();
			// Each LevelCompleted is built inactive, given its lock, key, paid and number parts,
			// then woken.
			var level = Off<LevelCompleted>("Done", button);
			level.gameObject.AddComponent<UISprite>();
			level.levelLock = Add<UISprite>("Lock", button.transform);
			level.key = Add<UISprite>("Key", button.transform);
			level.paid = Add<UISprite>("Paid", button.transform);
			Label("Price", level.paid);
			level.levelNumberLable = Label("Number", button);
			level.levelNumberLable.gameObject.AddComponent<TweenColor>();
			Wake(level);
		}
		var manager = Add<LevelsUIManager>();
		manager.refillPopup = Go("RefillPopup", Scene.GuiCamera, false);
		manager.keyPrefab = Scene.Prefab("FlyingKey", null, typeof(UI2DSprite), typeof(TweenWidth), typeof(TweenHeight));
		UnlockPopupPrefab();
		Frame();
		return manager;
	}

	[Fact]
	public void LevelSelectUnlocksALockedLevelWithKeys()
	{
		// With only Level2-1 complete, L2-2 is the next locked level, so a click on it offers a
		// key. L2-3 is further ahead and opens no popup.
		var manager = LevelSelect("Level2-1");
		Click(GameObject.Find("L2-3").transform);
		Null(Object.FindObjectOfType<Popup>());
		Click(GameObject.Find("L2-2").transform);
		var popup = Object.FindObjectOfType<Popup>();
		Equal("1", popup.getLabel("KeyLabel").text);
		GameEnergy.instance.UseMana(5);
		Click(popup.getButton("UseBtn"));
		True(manager.refillPopup.activeSelf);
		GameEnergy.instance.AddMana(5);
		Click(popup.getButton("UseBtn"));
		// The level loads only after a delay, so the check waits three simulated seconds. It then
		// expects chapter 2, level 2 recorded as last played.
		Seconds(3);
		Equal(("Level2-2", 2, 2, LevelState.Unlocked), (Application.loadedLevelName, UserData.instance.lastPlayedChapter, UserData.instance.lastPlayedLevel, UserData.instance.GetLevelState("Level2-2")));
		NoErrors();
	}

	[Fact]
	public void LevelSelectBuysAPaidLevelThenLoadsIt()
	{
		// Finishing Level1-1 to Level1-9 makes L1-10 reachable. The first click only shows its
		// price. With the purchase flag set, the second click buys it and hides the price. The
		// third click loads it after two seconds.
		LevelSelect("Level1-1", "Level1-2", "Level1-3", "Level1-4", "Level1-5", "Level1-6", "Level1-7", "Level1-8", "Level1-9");
		var button = GameObject.Find("L1-10").transform;
		var level = button.gameObject.GetComponentsInChildren<LevelCompleted>(true)[0];
		Click(button);
		True(level.IsPaidLevel && level.paid.gameObject.activeSelf);
		Equal("LevelsScene", Application.loadedLevelName);
		Soomla.Store.SoomlaStandIn.NextMarketPurchaseSucceeds = true;
		Click(button);
		True(!level.paid.gameObject.activeSelf && Application.loadedLevelName == "LevelsScene");
		Click(button);
		Seconds(2);
		Equal(("Level1-10", 1, 10), (Application.loadedLevelName, UserData.instance.lastPlayedChapter, UserData.instance.lastPlayedLevel));
		NoErrors();
	}

	[Fact]
	public void NextLoadsOpenLevelsAndSendsPaidAndChapterEndsToMenu()
	{
		var hud = EndLevel();
		// An already unlocked next level loads directly, with no unlock popup.
		UserData.instance.LevelUnlocked("Level2-2");
		Click(hud, "NextBtn");
		Equal(("Level2-2", 2, 2), (Application.loadedLevelName, UserData.instance.lastPlayedChapter, UserData.instance.lastPlayedLevel));
		NoErrors();
		// A paid next level (2-9 to 2-10) and a chapter end (2-10 to 3-1) both send the player to
		// level select. After them, lastPlayedChapter is -1.
		foreach (var levels in new[] { new[] { "Level2-9", "Level2-10" }, new[] { "Level2-10", "Level3-1" } })
		{
			Click(EndLevel(levels[0], levels[1]), "NextBtn");
			Equal("LevelsScene", Application.loadedLevelName);
			NoErrors();
		}
		Equal(-1, UserData.instance.lastPlayedChapter);
	}

	[Fact]
	public void RatingSavesTheAnswerThenShowsTheEndPopup()
	{
		Scene.Level("Level1-5");
		// The store type is set before the services wake, so the rate answer opens the store link
		// checked at the end.
		var services = Off<BaseInitializer>("Services");
		services.storeType = StoreType.Amazon;
		Wake(services);
		Add<GameController>();
		var hud = Hud();
		Frame();
		UserData.instance.lastPlayedChapter = 1;
		UserData.instance.lastPlayedLevel = 5;
		var end = hud.winPopup.GetComponent<GameEndPopup>();
		var rating = hud.ratingPopup.transform;
		foreach (string name in new[] { "RateButton", "RemindLaterButton" }) Btn(name, rating.GetComponent<RatingDialog>(), "OnButtonDown", rating);
		// Three rounds run: remind later keeps "rating" at 0, and rate saves 1. After that, the
		// null round expects no rating popup and the end popup scheduled directly.
		foreach (string answer in new[] { "RemindLaterButton", "RateButton", null })
		{
			hud.ratingPopup.SetActive(false);
			Singleton<GameController>.instance.levelFinished();
			Equal((answer != null, answer == null), (hud.ratingPopup.activeSelf, end.IsInvoking("showPopup")));
			if (answer != null) Click(rating, answer);
			True(end.IsInvoking("showPopup"));
			// Cancelling the pending showPopup keeps one round's invoke from leaking into the
			// next.
			end.CancelInvoke();
			Equal(answer == "RemindLaterButton" ? 0 : 1, PlayerPrefs.GetInt("rating"));
		}
		Contains("OpenURL: amzn://apps/android?p=com.TalladexGames.Playroom", Host.Logs);
		NoErrors();
	}
}
