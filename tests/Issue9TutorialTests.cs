/*
 * Drives each level-0 tutorial through its steps in a fresh level. After each player action (a
 * tap, an icon click or an item drop), it asserts the line that was spoken or the state that was
 * reached. The static builders Safe, HintMenus and MusicBoxItem assemble the puzzle prefabs, hint
 * menu and inventory item that the tutorials point at. A last test checks that the check list
 * ticks completed levels. Every test ends by failing on any logged script error.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Issue9Helpers;
using S = Tutorial4.states;

public class Issue9TutorialTests
{
	[Fact]
	public void Tutorial1MatchesFromTheBoxLightTheCandle()
	{
		Level("Level0-1");
		Item("tutorialmatches", typeof(InteractWith));
		// The candle's ChangeSprite reacts to "tutorialmatches". The expected sprite is kept in
		// flame so the drop at the end can be checked by reference against the SpriteRenderer.
		ChangeSprite lit = Logic<ChangeSprite>("Candle", -3);
		lit.interactWith = "tutorialmatches";
		Sprite flame = lit.sprite = Pic();
		lit.gameObject.SetActive(true);
		lit.collider2D.enabled = false;
		Tutorial1 t = New<Tutorial1>();
		t.box = Adder("Box", 3, "tutorialmatches").GetComponent<BlinkObject>();
		t.candle = lit.GetComponent<BlinkObject>();
		t.touchParticle = new GameObject(); t.hand = Hand();
		Begin(t, false);
		Assert.Equal("Tutorial1_begin", Said());
		Tap(t.box.gameObject);
		Assert.Equal("Tutorial1_01", Said());
		// After a pause, the guiding hand must travel to the candle. The hand is compared in GUI
		// space, so the candle's world position is first mapped through Utils.MainToGui.
		Host.RunFrames(62);
		Vector3 to = Utils.MainToGui(lit.transform.position);
		// The hand passes once it comes within 0.1 units of the target inside the 120-frame limit.
		Assert.True(Host.RunUntil(() => Vector3.Distance(t.hand.transform.position, to) < 0.1f, 120));
		DropOn("tutorialmatches", lit.transform);
		Assert.Same(flame, lit.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal("Tutorial1_end", Said());
		Assert.False(t.hand.activeSelf);
		World.NoErrors();
	}

	[Fact]
	public void Tutorial2BoxCanAndCanOpenerOnTheTin()
	{
		Level("Level0-2");
		Item("tin", typeof(Combine));
		// Dropping "canopener" on "tin" combines them into "opentin". The drop onto the tin's icon
		// below is what ends this tutorial.
		Item("canopener", typeof(Combine)).GetComponent<Combine>().combines.Add(new CombineInfo { interactsWith = "tin", resultObject = "opentin" });
		Item("opentin", typeof(InteractWith));
		Tutorial2 t = New<Tutorial2>();
		t.box = Adder("Box", 3, "canopener");
		t.can = Adder("Can", -3, "tin");
		t.touchParticle = new GameObject(); t.hand = Hand();
		Begin(t);
		Assert.Equal("Tutorial2_begin", Said());
		Tap(t.box);
		Assert.Equal("Tutorial2_01", Said());
		Tap(t.can);
		Assert.Equal("Tutorial2_02", Said());
		// The hand is expected to be showing 31 frames after the second tap, and hidden 60 frames
		// after the end line.
		Host.RunFrames(31);
		Assert.True(t.hand.activeSelf);
		Drop("canopener", Icon("tin").transform.position);
		Assert.Equal("Tutorial2_end", Said());
		Host.RunFrames(60);
		Assert.False(t.hand.activeSelf);
		t.gameObject.SetActive(false);
		World.NoErrors();
	}

	/// <summary>
	/// Builds a PassLock with password "42". Its buttons 4, 2 and enter all call OnBtnDown. A
	/// "missingBtn" slot inside the lock accepts "tutorialbutton" while zoomed. ShowPuzzle "Safe"
	/// opens the lock as a prefab, with OneTime off so it can be opened again.
	/// </summary>
	static ShowPuzzle Safe()
	{
		PassLock pass = New<PassLock>();
		pass.password = "42";
		pass.screentext = K<TextMesh>(pass, "Screen");
		pass.stateLight = K<SpriteSwitcher>(pass, "Light");
		// These three names are the ones the test taps, in this order, to enter the password.
		foreach (string key in new[] { "btn4", "btn2", "btnenter" }) K<PuzzleButton>(pass, key).onClick.Add(new EventDelegate(pass, "OnBtnDown"));
		DestroyOnApply missing = Logic<DestroyOnApply>("missingBtn", 1);
		missing.interactWith = "tutorialbutton";
		missing.transform.parent = pass.transform;
		missing.gameObject.SetActive(true);
		missing.GetComponent<InteractiveObject>().zoomed = true;
		ShowPuzzle show = Logic<ShowPuzzle>("Safe", 6);
		show.puzzlePrefab = Prefab(pass.gameObject).GetComponent<PassLock>();
		show.OneTime = false;
		show.externalData = new Dict();
		show.gameObject.SetActive(true);
		return show;
	}

	[Fact]
	public void Tutorial3NoteButtonIntoTheSafeAndTheCode()
	{
		Level("Level0-3");
		// The paper gets a zoom sprite, and a "zoomedObject" prefab with a Sprite child is
		// registered for the view that opens on the icon click below.
		Item("paperwithcode", typeof(InteractWith)).GetComponent<InventoryItemDescriptor>().zoomSprite = Pic();
		Item("tutorialbutton", typeof(InteractWithZoomed));
		GameObject view = Root("zoomedObject", typeof(ZoomedObject), typeof(CenterOnScreen));
		K<SpriteRenderer>(view.transform, "Sprite");
		Prefab(view, "zoomedObject");
		Tutorial3 t = New<Tutorial3>();
		ShowPuzzle show = Safe();
		GameObject safe = t.safe = show.gameObject;
		t.box = Adder("Box", -3, "tutorialbutton").GetComponent<BlinkObject>();
		t.paper = Adder("Paper", 3, "paperwithcode");
		t.touchParticle = new GameObject(); t.guiTouchParticle = new GameObject();
		t.hand = Hand(); t.girlWindowPref = Girl();
		Begin(t);
		Assert.Equal("Tutorial3_begin", Said());
		Tap(t.paper);
		Assert.Equal("Tutorial3_01", Said());
		Icon("paperwithcode").SendMessage("OnClick");
		Assert.Equal("Tutorial3_02", Said());
		Hud.closeZoomedBtn.SendMessage("OnClick");
		// Step 03 is spoken through the girl window, not the bubble. Its trigger is checked
		// through the analytics log line instead.
		Assert.Contains("GA design Tutorial:Tutorial3:03", Host.Logs);
		Tap(safe);
		Assert.Equal("Tutorial3_03", GirlSays());
		Hud.closeZoomedBtn.SendMessage("OnClick");
		Assert.Equal("Tutorial3_04", Said());
		Tap(t.box.gameObject);
		Assert.Equal("Tutorial3_05", Said());
		Tap(safe);
		Assert.Equal("Tutorial3_06", Said());
		// These frames let the safe puzzle open before its children are looked up.
		Host.RunFrames(50);
		Transform pass = show.puzzle.transform;
		DropOn("tutorialbutton", pass.Find("missingBtn"));
		Assert.Equal("Tutorial3_07", GirlSays());
		// Tapping 4, 2 and enter in turn enters the password "42" and finishes the tutorial.
		foreach (string key in new[] { "btn4", "btn2", "btnenter" }) Scene.Tap(pass.Find(key));
		Assert.Equal("Tutorial3_end", Said());
		Assert.False(t.hand.activeSelf);
		World.NoErrors();
	}

	// Hint data (the tutorial resets the bought hint), coins, hint button and puzzle hint menu.
	static HintButton HintMenus()
	{
		LevelHintsData data = ScriptableObject.CreateInstance<LevelHintsData>();
		// The hint costs 15 and the store is given 100 coins. Buying it must therefore leave the
		// balance at 85, as checked in the hint test.
		data.puzzleHints.Add(new PuzzleHintData("musicbox") { hints = { new HintData("mb0") { price = 15, localizationId = "TurnTheHandle", content = "x", bought = true } } });
		// Registered under the data path for "Level0-4", the level the hint test loads.
		Host.RegisterPrefab("Data/Level0-4", data);
		SoomlaStore.Initialize(new PlayroomStoreAssets());
		StoreInventory.GiveItem(PlayroomStoreAssets.SOFT_CURRENCY.ItemId, 100);
		World.Add<ShopButton>();
		HintButton hb = Root("HintBtn", typeof(HintButton), typeof(TweenPosition)).GetComponent<HintButton>();
		hb.tweenPosition = hb.GetComponent<TweenPosition>();
		PuzzleHintManager m = New<PuzzleHintManager>();
		hb.puzzleHintPopup = m.gameObject;
		UIButton zero = Btn(m, "Hint0");
		m.buttons = new[] { zero.gameObject.AddComponent<UIEventListener>() };
		Transform skip = K<Transform>(m, "Skip");
		foreach (Transform p in new[] { zero.transform, skip }) { K<Transform>(p, "Label"); K<Transform>(p, "coin"); }
		K<Transform>(m, "SkipBtn");
		Btn(m, "closeBtn", m, "onCloseBtnPressed");
		m.skipPrice = K<UILabel>(skip, "Price");
		m.popup = K<Transform>(m, "popup").gameObject;
		K<UILabel>(m.popup.transform, "Price");
		Btn(m.popup.transform, "BuyBtn", m, "onBuyBtnPressed");
		Btn(m.popup.transform, "CancelBtn", m, "onCancelBtnPressed");
		m.hintText = m.PuzzleNameLbl = K<UILabel>(m, "Text");
		m.prices = new[] { K<UILabel>(m, "Price0") };
		// A single "Misc" object fills four object fields the hint manager needs assigned.
		m.image = m.sceneSkipBtn = m.shop = m.CTcollider = new GameObject("Misc");
		m.coinsBar = K<UILabel>(m, "Coins").gameObject;
		m.imagesGrid = K<UIGrid>(m, "Images");
		m.imagesScrollView = K<UIScrollView>(m, "Scroll");
		hb.gameObject.SetActive(true);
		return hb;
	}

	// The handle on "dragarea" shows "Key"; Key dragged to "To" opens the box.
	static void MusicBoxItem()
	{
		// The music box has drag points From and To, with To one unit to the right. Its Key
		// carries a Drag and starts inactive. The box's own EnableObject is applied once the box
		// opens.
		MusicBox mb = Root("MusicBox", typeof(MusicBox), typeof(EnableObject)).GetComponent<MusicBox>();
		mb.objectId = "musicbox";
		mb.fromDrag = K<Transform>(mb, "From");
		(mb.toDrag = K<Transform>(mb, "To")).localPosition = new Vector3(1, 0, 0);
		(mb.key = K<BoxCollider2D>(mb, "Key").transform).gameObject.AddComponent<Drag>();
		mb.key.gameObject.SetActive(false);
		EnableObject open = mb.GetComponent<EnableObject>();
		open.interactWith = "musicbox";
		// Set to false so that applying "musicbox" keeps the box itself.
		open.destroyInteractWithObject = false;
		mb.applyWhenOpened = open;
		// The "dragarea" is a zoomed-only EnableObject that switches the key on when "musicboxkey"
		// is applied to it.
		EnableObject area = Logic<EnableObject>("dragarea", -1);
		area.transform.parent = mb.transform;
		area.gameObject.SetActive(true);
		area.GetComponent<InteractiveObject>().zoomed = true;
		area.interactWith = "musicboxkey";
		area.target = mb.key.gameObject;
		// The inventory icon "Inventory/musicbox" names the "MusicBox" puzzle and holds a
		// ShowPuzzle. Clicking the icon is what opens the zoomed box.
		GameObject item = Root("musicbox", typeof(UI2DSprite), typeof(BoxCollider), typeof(ShowInventoryPuzzle));
		item.GetComponent<ShowInventoryPuzzle>().puzzlename = "MusicBox";
		ShowPuzzle show = K<ShowPuzzle>(item.transform, "Show");
		show.puzzlePrefab = Prefab(mb.gameObject).GetComponent<MusicBox>();
		show.OneTime = false;
		Prefab(item, "Inventory/musicbox");
	}

	[Fact]
	public void Tutorial4HintBoughtHandlePlacedBoxOpened()
	{
		Level("Level0-4");
		HintButton hints = HintMenus();
		Hud.hintBtn = hints.gameObject;
		MusicBoxItem();
		Item("musicboxkey", typeof(InteractWithZoomed));
		Tutorial4 t = New<Tutorial4>();
		// Asserts the tutorial's current state after each step.
		void At(S state) { Assert.Equal(state, t.currentState); }
		t.musicBox = Adder("Box", 3, "musicbox");
		t.handle = Adder("Handle", -3, "musicboxkey");
		t.touchAnim = new GameObject(); t.guiTouchAnim = new GameObject();
		t.hand = Hand(); t.girlWinPref = Girl();
		Begin(t);
		At(S.FindBox);
		Tap(t.musicBox);
		At(S.ZoomBox1);
		Icon("musicbox").SendMessage("OnClick");
		At(S.OpenHint);
		Assert.Equal("Tutorial4_02", GirlSays());
		hints.SendMessage("OnClick");
		At(S.BuyHint);
		Transform menu = hints.puzzleHintPopup.transform;
		// Selects the first hint, then buys it. The hint text must then show the hint's
		// localization id, and the coins drop from 100 to 85.
		menu.Find("0").SendMessage("OnClick");
		menu.Find("popup/BuyBtn").SendMessage("OnClick");
		Assert.Equal("TurnTheHandle", menu.GetComponent<PuzzleHintManager>().hintText.text);
		Assert.Equal(85, StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId));
		menu.Find("closeBtn").SendMessage("OnClick");
		At(S.CloseZoomed);
		Hud.closeZoomedBtn.SendMessage("OnClick");
		At(S.FindHandle);
		Tap(t.handle);
		At(S.ZoomBox2);
		Icon("musicbox").SendMessage("OnClick");
		At(S.PlaceHandle);
		// The box being checked is the instance now held by the zoom container, not the prefab.
		MusicBox box = ZoomObjectContainer.instance.zoomedObject.GetComponent<MusicBox>();
		DropOn("musicboxkey", box.transform.Find("dragarea"));
		At(S.OpenBox);
		// Simulates a drag: mouse down over the key, the mouse moved onto the To point, then drag
		// and up. Two frames later the box has opened.
		Host.MousePosition = Scene.MainCamera.WorldToScreenPoint(box.key.position);
		box.key.SendMessage("OnMouseDown");
		Host.MousePosition = Scene.MainCamera.WorldToScreenPoint(box.toDrag.position);
		box.key.SendMessage("OnMouseDrag");
		box.key.SendMessage("OnMouseUp");
		Host.RunFrames(2);
		At(S.Done);
		Assert.Equal("Tutorial4_end", Said());
		// The hint button is destroyed and one frame is run before errors are checked.
		Object.Destroy(hints.gameObject);
		Host.RunFrames(1);
		World.NoErrors();
	}

	[Fact]
	public void Tutorial5IntroAndCombineTutorials()
	{
		Level("Level0-5");
		Begin(World.Add<Tutorial_5>());
		Assert.Equal("Tutorial5", Said());

		// The intro Tutorial runs on "Level0-1". Movement is blocked while the found-box line
		// shows. 425 frames later the drag example picture is up and the player can move again.
		Level("Level0-1");
		Pictures();
		MessageBubble m = Speech(Scene.Player.gameObject);
		Item("matches", typeof(InteractWith));
		Tutorial intro = New<Tutorial>();
		intro.box = Adder("Box", 3, "matches").GetComponent<BlinkObject>();
		intro.dragExample = Pic();
		intro.gameObject.SetActive(true);
		Host.RunFrames(662);
		Tap(intro.box.gameObject);
		Assert.False(Scene.Player.canMove);
		Assert.Equal("YES!\nhere it is", m.textMesh.text);
		Host.RunFrames(425);
		Assert.Same(intro.dragExample, PicturePopup.current.ui2DSprite.sprite2D);
		Assert.True(Scene.Player.canMove);

		// The combine tutorial runs on the default level. After its pictures are closed, it ends
		// on "Good luck!" and gives movement back.
		Level();
		PicturePopup pictures = Pictures();
		m = Speech(Scene.Player.gameObject);
		World.Add<TutorialCombine>();
		Host.RunFrames(784);

		pictures.OnClose();
		Host.RunFrames(62);
		Assert.Equal("Good luck!", m.textMesh.text);
		Host.RunFrames(120);
		Assert.True(Scene.Player.canMove);
		World.NoErrors();
	}

	[Fact]
	public void CheckListSlidesInAndTicksDoneLevels()
	{
		Level("Level0-3");
		// With levels 0-1 and 0-2 completed, the first two rows are ticked and prefixed with
		// "[s]", while the third stays plain.
		UserData.instance.LevelCompleted("Level0-1");
		UserData.instance.LevelCompleted("Level0-2");
		CheckList c = New<CheckList>();
		c.checkMarks = new GameObject[3];
		c.labels = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			(c.labels[i] = K<UILabel>(c, "Label" + i)).text = "L" + i;
			(c.checkMarks[i] = K<Transform>(c, "Tick" + i).gameObject).SetActive(false);
		}
		// The checks run on the copy added under the GUI camera, not on the built object.
		c = NGUITools.AddChild(Scene.GuiCamera.gameObject, Prefab(c.gameObject)).GetComponent<CheckList>();
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(c.checkMarks, t => t.activeSelf));
		Assert.Equal(new[] { "[s]L0", "[s]L1", "L2" }, System.Array.ConvertAll(c.labels, l => l.text));
		Host.RunFrames(95);
		// After 95 frames the list has slid in to (-332, -30, 0).
		Assert.Equal(new Vector3(-332, -30, 0), c.transform.localPosition);
		bool closed = false;
		c.onCheckListClosed += () => closed = true;
		c.onCLoseBtnClicked();
		Host.RunFrames(1);
		// Closing raises onCheckListClosed, and one frame later the object is destroyed, so
		// Unity's equality reports c as null.
		Assert.True(closed && c == null);
		World.NoErrors();
	}
}
