/*
 * Builds the hint interface in code: an item hint menu, a puzzle hint menu with a skip button, and
 * the hint button that opens them. Hints buys hints with store coins and checks the labels, coin
 * balances, popups and the hint data read back for the level. It must run first, since it loads
 * the level with the given coin balance and fills the fields the hint facts use. A separate fact
 * times the idle sparkle emitter with a frame time of 0.25 seconds.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Issue8Helpers;
using static World;
using static Xunit.Assert;

public class Issue8HintTests
{
	/// <summary>
	/// These fields are set by Hints.
	/// </summary>
	HintButton button;
	HintMenuManager menu;
	PuzzleHintManager pm;
	SkipButton skip;
	GameObject shop;

	/// <summary>
	/// Builds an inactive popup with a Price label and a BuyBtn that calls the given buy method on
	/// target.
	/// </summary>
	static GameObject Confirm(string name, Transform parent, MonoBehaviour target, string buy)
	{
		var popup = Go(name, parent, false);
		Label("Price", popup);
		Btn("BuyBtn", target, buy, popup);
		return popup;
	}

	/// <summary>
	/// Returns the price label. The sibling label and coin are created in front of it.
	/// </summary>
	static Transform PriceBtn(Component b)
	{
		Label("Label", b);
		Go("coin", b);
		return Label("Price", b).transform;
	}

	void Hints(int coins)
	{
		Level("Level2-1", coins);
		var gui = Scene.GuiCamera.transform;
		Add<ShopButton>("ShopButton", gui);
		shop = Go("Shop", gui, false);
		var bar = Go("CoinsBar", gui, false);
		Label("Coins", bar);

		var m = menu = Off<HintMenuManager>("ItemHintMenu", gui);
		m.grid = Add<UIGrid>("Grid", Add<UIScrollView>("Scroll", m.transform).transform);
		var cell = Off<UITexture>("HintItem");
		foreach (var type in new[] { typeof(UIButton), typeof(UIEventListener), typeof(UIDragScrollView), typeof(BoxCollider) }) cell.gameObject.AddComponent(type);
		Go("Sprite", cell, false).AddComponent<UISprite>();
		// The cell is registered as a prefab while inactive and only woken afterwards.
		Host.RegisterPrefab("prefabs/HintItem", cell.gameObject);
		Wake(cell);
		m.itemPref = cell;
		m.showHintBtn = Btn("ShowHintBtn", m, "onShowHintBtnPressed", m);
		m.popup = Confirm("Confirm", m.transform, m, "onBuyBtnPressed");
		m.hintText = Label("HintText", m);
		m.hintPrice = Label("Price", m);
		m.coinsBar = bar;
		m.shop = shop;

		var p = pm = Off<PuzzleHintManager>("PuzzleHintMenu", gui);
		var t = p.transform;
		// Two puzzle hint buttons, each with its own price label.
		p.buttons = new[] { Add<UIEventListener>("HintBtn0", t), Add<UIEventListener>("HintBtn1", t) };
		p.prices = System.Array.ConvertAll(p.buttons, b => PriceBtn(b).GetComponent<UILabel>());
		p.hintText = Label("HintText", t);
		p.PuzzleNameLbl = Label("Name", t);
		p.popup = Confirm("Confirm", t, p, "onBuyBtnPressed");
		p.imagesGrid = Add<UIGrid>("Grid", (p.imagesScrollView = Add<UIScrollView>("Images", t)).transform);
		p.image = (p.imageSprt = Add<UI2DSprite>("Image", p.imagesGrid.transform)).gameObject;
		p.sceneSkipBtn = Go("SceneSkipBtn", gui);
		p.coinsBar = bar;
		p.shop = shop;
		p.CTcollider = Go("Blocker", gui, false);

		skip = Off<SkipButton>("SkipBtn", t);
		// Clicking the skip button calls onSkipBtnPressed on the puzzle hint manager.
		skip.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, "onSkipBtnPressed"));
		p.skipPrice = PriceBtn(skip).GetComponent<UILabel>();
		skip.puzzleHintManager = p.gameObject;
		skip.acceptPopup = Confirm("SkipConfirm", gui, skip, "onBuyBtnClicked");
		skip.priceOnPopup = skip.acceptPopup.transform.Find("Price").GetComponent<UILabel>();
		skip.coinSprite = Go("coin", skip.acceptPopup);
		skip.disableTouch = Go("Blocker", gui, false);
		skip.shop = shop;
		skip.coinsBar = bar;

		button = Off<HintButton>("HintButton", gui);
		button.tweenPosition = button.gameObject.AddComponent<TweenPosition>();
		button.hintPopup = m.gameObject;
		button.puzzleHintPopup = p.gameObject;
		Label("Label", (button.hintsCount = Go("Count", button)));
		Wake(button);
		// One frame lets every woken component start.
		Frame();
	}

	/// <summary>
	/// Fails on logged errors first, then calls Fresh on the persistent data path before reading
	/// the level's hint data.
	/// </summary>
	static LevelHintsData SavedOnThisDevice()
	{
		NoErrors();
		Fresh(Application.persistentDataPath);
		return LevelHintsData.GetDataForLevel("Level2-1");
	}

	/// <summary>
	/// Each item prefab is registered before the item is added to the inventory.
	/// </summary>
	void Collect(params string[] ids)
	{
		foreach (string id in ids)
		{
			Scene.ItemPrefab<InteractWith>(id);
			Inventory.instance.addToInventory(id);
		}
		Frame();
	}

	[Fact]
	public void PuzzleHintsAreBoughtAndTheSkipCompletesThePuzzle()
	{
		Hints(50);
		var puzzle = Scene.Open<WaterPuzzle>(Scene.Shower(Puzzle()));
		Click(button);
		// The two puzzle hints are priced 15 and 30.
		Equal(("waterpuzzle", "15", "30"), (pm.puzzleId, pm.prices[0].text, pm.prices[1].text));
		for (int i = 0; i < 2; i++)
		{
			Click(pm.buttons[i]);
			Click(pm.popup, "BuyBtn");
		}
		// 50 - 15 - 30 leaves 5 coins. The second hint's text shows, and the bought first hint's
		// price is blank.
		Equal((5, "solution_waterpuzzle", ""), (Coins, pm.hintText.text, pm.prices[0].text));
		True(skip.gameObject.activeSelf && !pm.popup.activeSelf);
		// With 5 coins the skip opens the shop instead of the confirm popup. After 55 more coins,
		// 60 - 50 leaves 10 and the puzzle is complete.
		Click(skip);
		True(shop.activeSelf && !skip.acceptPopup.activeSelf);
		StoreInventory.GiveItem("currency_coin", 55);
		Click(skip);
		Equal(("50", 60), (skip.priceOnPopup.text, Coins));
		Click(skip.acceptPopup, "BuyBtn");
		True(Coins == 10 && puzzle.getState("isComplete"));
		True(Hidden(skip.gameObject, pm.gameObject, skip.acceptPopup, skip.disableTouch));
		var saved = SavedOnThisDevice().getPuzzleHintData("waterpuzzle");
		True(saved.hints[0].bought && saved.hints[1].bought && saved.skiped);
	}

	/// <summary>
	/// hoveredObject is set between drag start and drag end so the drop lands on the hint button.
	/// </summary>
	void Drop(string itemId)
	{
		var item = Inventory.instance.getItemById(itemId);
		item.SendMessage("OnDragStart");
		UICamera.hoveredObject = button.gameObject;
		item.SendMessage("OnDragEnd");
		Frame();
	}

	/// <summary>
	/// A hint cell counts as selected when its UIButton is disabled.
	/// </summary>
	bool Selected(string id) { return !menu.grid.transform.Find(id).GetComponent<UIButton>().isEnabled; }

	[Fact]
	public void ItemHintIsBoughtAndDroppedItemsPickTheirHint()
	{
		Hints(15);
		Collect("hammer", "rope", "stone");
		// Three items are collected, but the count reads "2" and the grid holds two cells.
		Equal("2", button.hintsCount.GetComponentInChildren<UILabel>().text);
		Click(button);
		True(menu.gameObject.activeSelf && Selected("hammer"));
		Equal(("10", 2), (menu.hintPrice.text, menu.grid.GetChildList().Count));
		Click(menu.showHintBtn);
		Click(menu.popup, "BuyBtn");
		// 15 - 10 leaves 5 coins, and hammer's hint now shows.
		Equal((5, "hint_hammer"), (Coins, menu.hintText.text));
		True(Hidden(menu.popup, menu.showHintBtn.gameObject));
		Click(button);
		Drop("rope");
		True(Selected("rope") && !Selected("hammer"));
		// With 5 coins, buying rope's hint opens the shop.
		Click(menu.showHintBtn);
		True(shop.activeSelf && !menu.popup.activeSelf);
		Click(button);
		// Dropping stone leaves hammer selected, showing its bought hint with an empty price. The
		// purchase is in the saved data.
		Drop("stone");
		True(menu.gameObject.activeSelf && Selected("hammer"));
		Equal(("hint_hammer", ""), (menu.hintText.text, menu.hintPrice.text));
		True(SavedOnThisDevice().getItemHintData("hammer").bought);
	}

	/// <summary>
	/// Builds an interactive spot that gives an item when applied with needs. The item id is the
	/// name in lower case, and its prefab is registered.
	/// </summary>
	static AddToInventoryLogic Spot(string name, string needs)
	{
		var spot = Off<InteractiveObject>(name);
		spot.tag = "Interactive";
		spot.gameObject.layer = LayerMask.NameToLayer("Interactive");
		var logic = spot.gameObject.AddComponent<AddToInventoryLogic>();
		logic.interactWith = needs;
		Scene.ItemPrefab<InteractWith>(logic.objectToAdd = name.ToLower());
		Wake(spot);
		return logic;
	}

	[Fact]
	public void IdleSparkleComesAfterEveryIdleMinute()
	{
		Level();
		// With 0.25-second frames, Seconds(61) runs 245 frames.
		Host.FrameTime = 0.25f;
		Scene.Prefab("Sparkle", "addToInventoryParticle");
		var door = Spot("Door", "key").transform;
		Add<HintParticleEmmiter>();
		Seconds(61);
		// After the key is collected, 59 seconds show no sparkle on the door, and 1.5 seconds more
		// show one.
		Spot("Key", "Player").Apply("Player");
		Seconds(59);
		Equal(0, door.childCount);
		Seconds(1.5f);
		Equal(1, door.childCount);
		// Using the key removes the sparkle.
		GameEvents.ItemUsed("key", ItemUsedType.Interact);
		Frame();
		Equal(0, door.childCount);
		// An item event after leaving the level must log no error.
		Application.LoadLevel("LevelsScene");
		GameEvents.ItemCollected("key");
		NoErrors();
	}
}
