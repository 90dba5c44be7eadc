/*
 * Drives item puzzles end to end. Each test builds a puzzle prefab with Issue6Helpers and opens it
 * through a ShowPuzzle. It then gives inventory items and drops them on spots, and checks sprites,
 * toasts, transforms and the PuzzleComplete count. Many tests reopen the puzzle to check that
 * progress survives a close. Every test starts with Scene.Level and ends with World.NoErrors.
 */
using UnityEngine;
using Xunit;
using static Issue6Helpers;

public class Issue6ItemPuzzlesTests
{
	[Fact]
	public void AquariumXrayShowsTheKeyFishAndTheNetCatchesIt()
	{
		Scene.Level();
		Aquarium a = Root<Aquarium>("Aquarium");
		Part<SpriteRenderer>(a, "Sprite");
		// The xray drop spot sits at (0, 3), above the row of fish.
		a.dragArea = Spot<DestroyOnApply>(a, "dragArea", "xray", 0, 3);
		Sprite xray = Sprite();
		for (int i = 0; i < 3; i++)
		{
			// The fish sit at x = -2, 0 and 2 (2 * i - 2). Each takes the net repeatedly and keeps
			// it in the inventory.
			ApplyTrigger fish = Add<ApplyTrigger>(Zone(a, "fish" + i, 2 * i - 2), "net", false);
			fish.destroyInteractWithObject = false;
			fish.gameObject.AddComponent<SpriteRenderer>();
			// Every fish also gets a ChangeSprite that reacts to "xray", so one xray drop changes
			// them all.
			Add<ChangeSprite>(fish, "xray").sprite = xray;
			a.fishes.Add(fish);
		}
		// The middle fish, at x = 0, holds the key.
		a.fishWithKey = a.fishes[1];
		ShowPuzzle show = Done(a);
		int[] done = Counter(show);
		Aquarium open = Open<Aquarium>(show);
		Give("net");
		// Netting the key fish before the xray only produces the real-fish toast.
		Drop("net", open.fishes[1]);
		Assert.Equal("Can't do it, maybe it is a real fish", Toast);
		Give("xray");
		Drop("xray", open.dragArea);
		// The xray result is checked after a reopen: the main sprite is dimmed to 0.5 grey and
		// every fish shows the xray sprite.
		open = Reopen<Aquarium>(show);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), open.transform.Find("Sprite").GetComponent<SpriteRenderer>().color);
		Assert.All(open.fishes, f => Assert.Same(xray, f.GetComponent<SpriteRenderer>().sprite));
		// A wrong fish gives a toast without completing, the key fish completes once, and any fish
		// netted after that reports the key is already held.
		Drop("net", open.fishes[0]);
		Assert.Equal("This is not the right fish", Toast);
		Assert.Equal(0, done[0]);
		Drop("net", open.fishes[1]);
		Assert.Equal(1, done[0]);
		Drop("net", open.fishes[0]);
		Assert.Equal("I already have the key", Toast);
		World.NoErrors();
	}

	[Fact]
	public void BedBarRemovedThenTwoHandleTurnsLowerTheBackrest()
	{
		Scene.Level();
		BedMechanismPuzzle bed = Root<BedMechanismPuzzle>("Bed");
		EnableObject bar = Spot<EnableObject>(bed, "rast", "crowbar");
		// The bar is both the crowbar target and bed.rast, and enable is false, so applying the
		// crowbar hides it.
		bar.target = bed.rast = bar.gameObject;
		bar.enable = false;
		bed.handle = Part<BoxCollider2D>(bed, "handle", 2).gameObject;
		bed.backrest = Part<Transform>(bed, "backrest", -2).gameObject;
		bed.boxStep = 0.5f;
		Transform back = World.Add<Transform>("back"), box = World.Add<Transform>("box"), handle = World.Add<Transform>("handle"), rast = World.Add<Transform>("rast");
		// The puzzle's effects are checked on world objects passed in through externalData, and
		// those objects outlive the puzzle across a reopen.
		ShowPuzzle show = Done(bed, "1", D("sceneBack", back.gameObject, "box", box.gameObject, "sceneHandle", handle.gameObject, "sceneRast", rast.gameObject));
		int[] done = Counter(show);
		BedMechanismPuzzle open = Open<BedMechanismPuzzle>(show);
		// Clicking the handle before the bar is removed only gives the rusty toast.
		open.onHandleClicked();
		Assert.Equal("Seems that handle is rusty", Toast);
		Give("crowbar");
		Drop("crowbar", open.rast.transform);
		Assert.False(rast.gameObject.activeSelf);
		open.onHandleClicked();
		// After the first turn the scene handle reads 330 and the box y reads -0.5. After the
		// second turn the back reads 340 and the box y reads -1.5.
		Assert.Equal(330, handle.eulerAngles.z, 2);
		Assert.Equal(-0.5f, box.position.y, 3);
		open = Reopen<BedMechanismPuzzle>(show);
		Assert.False(open.rast.activeSelf);
		// The backrest angle from the first turn is restored on reopen.
		Assert.Equal(350, open.backrest.transform.eulerAngles.z, 2);
		Assert.Equal(0, done[0]);
		open.onHandleClicked();
		Assert.Equal(1, done[0]);
		Assert.Equal(340, back.eulerAngles.z, 2);
		Assert.Equal(-1.5f, box.position.y, 3);
		// onHandleClicked is called directly, so the disabled collider does not block it. The
		// scene handle then reads 300.
		Assert.False(open.handle.collider2D.enabled);
		open.onHandleClicked();
		Assert.Equal(300, handle.eulerAngles.z, 2);
		World.NoErrors();
	}

	[Fact]
	public void BucketShowsTheSpriteOfItsShowPuzzleId()
	{
		Scene.Level();
		BucketPuzzle b = Root<BucketPuzzle>("Bucket");
		b.sprites = new[] { Sprite(), Sprite() };
		b.block = Part<SpriteRenderer>(b, "block");
		// With show id "2", the block shows the second sprite, sprites[1].
		Assert.Same(b.sprites[1], Open<BucketPuzzle>(Done(b, "2")).block.sprite);
		World.NoErrors();
	}

	[Fact]
	public void LetterShowsUvUnderTheFlashlight()
	{
		Scene.Level();
		Letter l = Root<Letter>("Letter");
		Part<SpriteRenderer>(l, "Sprite");
		l.ultraLetter = Sprite();
		l.dragArea = Spot<DestroyOnApply>(l, "dragArea", "flashlight");
		ShowPuzzle show = Done(l);
		int[] done = Counter(show);
		Letter open = Open<Letter>(show);
		Give("flashlight");
		Drop("flashlight", open.dragArea);
		// The prefab's ultraLetter reference is compared directly, since the open instance points
		// at the same sprite asset.
		Assert.Same(l.ultraLetter, open.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}

	[Fact]
	public void MirrorDirtThenPaperEachSavedWithItsSceneLogics()
	{
		Scene.Level();
		Mirror m = Root<Mirror>("Mirror");
		m.objectId = "mirror";
		m.dirt = Spot<DestroyOnApply>(m, "dirt", "rag", -2);
		m.paperArea = Spot<EnableObject>(m, "paperArea", "paper", 2);
		m.paper = m.paperArea.target = Part<Transform>(m, "paper", 0, 3).gameObject;
		m.paper.SetActive(false);
		// paperArea starts disabled, and dirt re-enables it once the rag is applied. A paper drop
		// before that leaves the paper hidden.
		m.paperArea.enabled = false;
		m.dirt.enableAfterApply = new InteractiveObjectLogic[] { m.paperArea };
		// Three scene logics react to "mirror", the puzzle's objectId, and hide themselves.
		// Through enableDuringPuzzle, the rag step hides scenes 0 and 1, and the paper step hides
		// scene 2.
		EnableObject[] scene = new EnableObject[3];
		for (int i = 0; i < 3; i++)
		{
			scene[i] = World.Add<EnableObject>("scene" + i);
			scene[i].interactWith = "mirror";
			scene[i].target = scene[i].gameObject;
			scene[i].enable = false;
		}
		ShowPuzzle show = Done(m);
		show.enableDuringPuzzle = scene;
		Mirror open = Open<Mirror>(show);
		Give("paper");
		Drop("paper", open.paperArea);
		Assert.False(open.paper.activeSelf);
		Give("rag");
		Drop("rag", open.dirt);
		Assert.False(scene[0].gameObject.activeSelf || scene[1].gameObject.activeSelf);
		Assert.True(scene[2].gameObject.activeSelf);
		open = Reopen<Mirror>(show);
		// Comparing with == uses Unity's destroyed-object equality; Assert.Null would see a
		// non-null reference to the destroyed dirt.
		Assert.True(open.dirt == null);
		Drop("paper", open.paperArea);
		Assert.True(open.paper.activeSelf);
		Assert.False(scene[2].gameObject.activeSelf);
		open = Reopen<Mirror>(show);
		// On the second reopen the paper is still shown and paperArea stays disabled.
		Assert.True(open.paper.activeSelf);
		Assert.False(open.paperArea.enabled);
		World.NoErrors();
	}

	[Fact]
	public void MagnetDraggedNearTheCoinPicksItAndIsUsedUp()
	{
		Scene.Level();
		MagnetCoinsPuzzle p = Root<MagnetCoinsPuzzle>("Coins");
		p.objectId = "magnetcoinspuzzle";
		p.rightCoin = Part<Transform>(p, "coin", 2, 1);
		// The completion logic is a RemoveFromInventory whose interactWith is the puzzle's
		// objectId.
		p.applyOnComplete = new InteractiveObjectLogic[] { Add<RemoveFromInventory>(p, p.objectId) };
		ShowPuzzle show = Done(p);
		int[] done = Counter(show);
		MagnetCoinsPuzzle open = Open<MagnetCoinsPuzzle>(show);
		// The magnet icon prefab is built by hand instead of with Give, because it needs a Magnet
		// component with a hidden coin child. It is then registered under an explicit path.
		UITexture icon = Root<UITexture>("magnet");
		icon.gameObject.AddComponent<BoxCollider>();
		icon.gameObject.AddComponent<InteractWithZoomed>();
		Magnet magnet = icon.gameObject.AddComponent<Magnet>();
		magnet.coin = Part<Transform>(icon, "coin");
		magnet.coin.gameObject.SetActive(false);
		Asset(icon, "Inventory/magnet");
		Inventory.instance.addToInventory("magnet");
		Host.RunFrames(1);
		GameObject held = Item("magnet");
		// The drag is started but never ended. The held icon is moved while frames run.
		held.SendMessage("OnDragStart");
		held.transform.position = Utils.MainToGui(open.rightCoin.position + new Vector3(1, 0));
		Host.RunFrames(1);
		// One unit right of the coin does not complete; an offset of (0.4, 0.3), a distance of
		// 0.5, does.
		Assert.Equal(0, done[0]);
		held.transform.position = Utils.MainToGui(open.rightCoin.position + new Vector3(0.4f, 0.3f));
		Host.RunFrames(1);
		Assert.Equal(1, done[0]);
		// Both the coin and the held icon are destroyed; == is used because of Unity's
		// destroyed-object equality.
		Assert.True(open.rightCoin == null && held == null);
		Assert.Null(Item("magnet"));
		World.NoErrors();
	}

	[Fact]
	public void MechanicalMouseGearTakenCompletes()
	{
		Scene.Level();
		// The gear's icon prefab is registered before the puzzle adds the gear.
		Items("gear");
		MechanicalMouse m = Root<MechanicalMouse>("Mouse");
		// The gear spot reacts to "Player", so it is tapped rather than dropped on.
		m.dragArea = Spot<AddToInventoryLogic>(m, "gear", "Player");
		m.dragArea.objectToAdd = "gear";
		ShowPuzzle show = Done(m);
		int[] done = Counter(show);
		Scene.Tap(Open<MechanicalMouse>(show).dragArea);
		Assert.NotNull(Item("gear"));
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}

	[Fact]
	public void MusicBoxKeyDraggedToTheEndOpensOnce()
	{
		Scene.Level();
		MusicBox b = Root<MusicBox>("MusicBox");
		b.objectId = "musicbox";
		b.fromDrag = Part<Transform>(b, "from", -2);
		b.toDrag = Part<Transform>(b, "to", 2);
		// The key starts at the from point, x = -2, and is restricted on y. The end point is at x
		// = 2.
		Drag drag = Part<Drag>(b, "key", -2);
		drag.restrictY = true;
		b.key = drag.transform;
		ChangeSprite lid = Add<ChangeSprite>(Part<SpriteRenderer>(b, "lid"), "musicbox");
		Sprite opened = lid.sprite = Sprite();
		b.applyWhenOpened = lid;
		ShowPuzzle show = Done(b);
		int[] done = Counter(show);
		MusicBox open = Open<MusicBox>(show);
		Mouse(open.key.position);
		open.key.SendMessage("OnMouseDown");
		// A drag of (2, 1) from the key falls short of the end, so the puzzle does not complete.
		Mouse(open.key.position + new Vector3(2, 1));
		open.key.SendMessage("OnMouseDrag");
		Host.RunFrames(1);
		Assert.Equal(0, done[0]);
		// Dragging past the end point completes the puzzle within three frames.
		Mouse(open.toDrag.position + new Vector3(3, 1));
		open.key.SendMessage("OnMouseDrag");
		Host.RunFrames(3);
		Assert.Equal(1, done[0]);
		Assert.Same(opened, open.transform.Find("lid").GetComponent<SpriteRenderer>().sprite);
		// One more frame runs to check that the lid keeps the opened sprite.
		Host.RunFrames(1);
		Assert.Same(opened, open.transform.Find("lid").GetComponent<SpriteRenderer>().sprite);
		World.NoErrors();
	}

	[Fact]
	public void ScrewedPanelCompletesWhenEveryScrewIsOut()
	{
		Scene.Level();
		ScrewedObject s = Root<ScrewedObject>("Panel");
		// The screws sit at x = -2, 0 and 2. The screwdriver is kept after each use.
		for (int i = 0; i < 3; i++) s.screws.Add(Spot<DestroyOnApply>(s, "screw" + i, "screwdriver", 2 * i - 2));
		foreach (DestroyOnApply screw in s.screws) screw.destroyInteractWithObject = false;
		ShowPuzzle show = Done(s);
		int[] done = Counter(show);
		ScrewedObject open = Open<ScrewedObject>(show);
		Give("screwdriver");
		Drop("screwdriver", open.screws[1]);
		open = Reopen<ScrewedObject>(show);
		// A removed screw stays gone after reopen: both the field and the child are missing.
		Assert.True(open.screws[1] == null && open.transform.Find("screw1") == null);
		Drop("screwdriver", open.screws[0]);
		Assert.Equal(0, done[0]);
		Drop("screwdriver", open.screws[2]);
		// The puzzle completes only when the last of the three screws comes out.
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}

	static ShowPuzzle Plank()
	{
		SpongeCoinPuzzle s = Root<SpongeCoinPuzzle>("Plank");
		s.gameObject.AddComponent<BoxCollider2D>();
		s.plank = Part<Transform>(s, "plank");
		// The plank starts tilted at 11 degrees.
		s.plank.eulerAngles = new Vector3(0, 0, 11);
		// The candle takes the lighter, the stand takes "pastavka", and the glass takes
		// "glasswithwater". The stand is made repeatable on the next line.
		ApplyTrigger candle = Spot<ApplyTrigger>(s, "candle", "lighter", -3), stand = Spot<ApplyTrigger>(s, "pastavka", "pastavka"), glass = Spot<ApplyTrigger>(s, "fullGlass", "glasswithwater", 3);
		stand.OneTime = false;
		// Tapping the glass adds an item to the inventory, "fullglass" at first.
		Add<AddToInventoryLogic>(glass, "Player").objectToAdd = "fullglass";
		s.candle = candle.transform;
		s.fullGlass = glass.transform;
		candle.gameObject.AddComponent<SpriteRenderer>();
		glass.gameObject.AddComponent<SpriteRenderer>();
		s.interactives = new InteractiveObjectLogic[] { candle, stand, glass };
		s.burningCandle = Sprite();
		s.emptyGlass = Sprite();
		return Done(s);
	}

	static void Use(SpongeCoinPuzzle open, string item, string on)
	{
		Give(item);
		Drop(item, open.transform.Find(on));
		// 250 frames are run before any caller reads the plank angle.
		Host.RunFrames(250);
	}

	[Fact]
	public void PlankTipsWithCandleGlassAndStandThenSecondStandCompletes()
	{
		Scene.Level();
		ShowPuzzle show = Plank();
		int[] done = Counter(show);
		SpongeCoinPuzzle open = Open<SpongeCoinPuzzle>(show);
		SpongeCoinPuzzle s = (SpongeCoinPuzzle)show.puzzlePrefab;
		Use(open, "lighter", "candle");
		Use(open, "glasswithwater", "fullGlass");
		Use(open, "pastavka", "pastavka");
		// Candle, glass and stand in that order bring the plank from 11 to 1 degree, turn the
		// glass sprite to empty and make tapping it give "emptyglass".
		Assert.Equal(1, open.plank.eulerAngles.z, 1);
		Assert.Same(s.emptyGlass, open.fullGlass.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal("emptyglass", open.fullGlass.GetComponent<AddToInventoryLogic>().objectToAdd);
		open = Reopen<SpongeCoinPuzzle>(show);
		Assert.Equal(1, open.plank.eulerAngles.z, 1);
		Assert.Same(s.burningCandle, open.candle.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0, done[0]);
		Use(open, "pastavka", "pastavka");
		// A second stand lowers the plank another 10 degrees, to 351, and completes the puzzle.
		Assert.Equal(351, open.plank.eulerAngles.z, 1);
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}

	[Fact]
	public void PlankGlassBeforeCandleUndoesTheFirstStand()
	{
		Scene.Level();
		SpongeCoinPuzzle open = Open<SpongeCoinPuzzle>(Plank());
		Use(open, "pastavka", "pastavka");
		Use(open, "glasswithwater", "fullGlass");
		Use(open, "lighter", "candle");
		// With the stand placed before the glass and candle, the plank ends back at 11. The next
		// stand brings it to 1.
		Assert.Equal(11, open.plank.eulerAngles.z, 1);
		Use(open, "pastavka", "pastavka");
		Assert.Equal(1, open.plank.eulerAngles.z, 1);
		World.NoErrors();
	}

	[Fact]
	public void TinTakesTheCanOpenerOnly()
	{
		Scene.Level();
		Tin tin = Root<Tin>("Tin");
		tin.dragArea = Spot<DestroyOnApply>(tin, "dragArea", "canopener");
		ShowPuzzle show = Done(tin);
		int[] done = Counter(show);
		Tin open = Open<Tin>(show);
		Give("knife");
		Drop("knife", open.dragArea);
		// A wrong item shows the localized CantDoThat text and stays in the inventory.
		Assert.Equal(Localization.Get("CantDoThat"), Toast);
		Assert.NotNull(Item("knife"));
		Give("canopener");
		Drop("canopener", open.dragArea);
		Assert.Equal(1, done[0]);
		// The can opener completes the puzzle and is removed from the inventory.
		Assert.Null(Item("canopener"));
		World.NoErrors();
	}

	[Fact]
	public void TreasureBoxOpensWithTheKeyAndStaysOpen()
	{
		Scene.Level();
		TreasureBox t = Root<TreasureBox>("Box");
		t.gameObject.AddComponent<SpriteRenderer>();
		t.openBox = Sprite();
		t.dragArea = Spot<DestroyOnApply>(t, "dragArea", "key");
		ShowPuzzle show = Done(t);
		// destroyOnComplete is set to false so the finished puzzle can be reopened.
		show.destroyOnComplete = false;
		int[] done = Counter(show);
		TreasureBox open = Open<TreasureBox>(show);
		Give("key");
		Drop("key", open.dragArea);
		Assert.Equal(1, done[0]);
		Assert.Same(t.openBox, open.GetComponent<SpriteRenderer>().sprite);
		// The open sprite is restored on reopen, and reopening does not raise completion again.
		Assert.Same(t.openBox, Reopen<TreasureBox>(show).GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}
}
