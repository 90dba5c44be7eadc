/*
 * Tests the xray scanner, antenna, electronic scale, weighing scales, water flask and
 * liquid-mixing puzzles, each built in code from Issue6Helpers parts. Items are given with value
 * dictionaries, such as sprite and weight. The tests check that those values travel through the
 * puzzle and return on the items given back, and that state survives Reopen. EScale, Flask and Lab
 * each build a ShowPuzzle shared by the tests of one puzzle.
 */
using UnityEngine;
using Xunit;
using static Issue6Helpers;

public class Issue6ScannerScaleTests
{
	/// <summary>
	/// The liquid colour of the second flask and of the second formula entry.
	/// </summary>
	static readonly Color Blue = new Color(0, 0, 1);

	[Fact]
	public void XrayScanGivesTheItemBackAsMouseWithItsValues()
	{
		Scene.Level();
		// The scanned item comes back as "mouse", so its icon prefab has to exist.
		Items("mouse");
		XrayMousePuzzle x = Root<XrayMousePuzzle>("Xray");
		x.blueRect = Part<SpriteRenderer>(x, "blue");
		x.itemForScan = Part<SpriteRenderer>(x, "item");
		x.blueRect.sprite = x.itemForScan.sprite = Sprite();
		x.itemForScan.gameObject.SetActive(false);
		x.scanedSprite = Part<SpriteRenderer>(x, "scanned");
		x.x_RayPanel = Zone(x, "panel").gameObject;
		// External data a = "toy" and b = "clock". The test shows that these two items are
		// accepted and "bone" is not.
		ShowPuzzle show = Done(x, "1", D("a", "toy", "b", "clock"));
		XrayMousePuzzle open = Open<XrayMousePuzzle>(show);
		Sprite inside = Sprite(), look = Sprite();
		// The toy carries sprite = inside and weight = 3. Its zoom sprite, look, is what the
		// scanner shows, while inside is what the scan reveals.
		Give("toy", D("sprite", inside, "weight", 3)).GetComponent<InventoryItemDescriptor>().zoomSprite = look;
		Give("bone");
		Drop("bone", open.x_RayPanel.transform);
		Assert.False(open.itemForScan.gameObject.activeSelf);
		Drop("toy", open.x_RayPanel.transform);
		Assert.Null(Item("toy"));
		// While the toy is in the scanner, the clock is refused and stays in the inventory.
		Give("clock", D("sprite", look));
		Drop("clock", open.x_RayPanel.transform);
		Assert.NotNull(Item("clock"));
		open = Reopen<XrayMousePuzzle>(show);
		Assert.True(open.itemForScan.gameObject.activeSelf);
		Assert.Same(look, open.itemForScan.sprite);
		Assert.Same(inside, open.scanedSprite.sprite);
		open.onScanBtnClicked();
		// After the scan button and 100 frames, the blue rect's _Length is below 0.
		Host.RunFrames(100);
		Assert.True(open.blueRect.material.GetFloat("_Length") < 0);
		// A reopen keeps the scanned sprite but hides the item and resets _Length to 0.
		open = Reopen<XrayMousePuzzle>(show);
		Assert.False(open.itemForScan.gameObject.activeSelf);
		Assert.Same(inside, open.scanedSprite.sprite);
		Assert.Equal(0f, open.blueRect.material.GetFloat("_Length"));
		// Tapping the panel gives "mouse" carrying the toy's values and sets _Length to 1.
		Scene.Tap(open.x_RayPanel.transform);
		Dict values = Item("mouse").GetComponent<InventoryItemValues>().values;
		Assert.Same(inside, values["sprite"]);
		Assert.Equal(3, values.GetItem<int>("weight"));
		Assert.Equal(1f, open.blueRect.material.GetFloat("_Length"));
		// Once the scanner is empty, the clock is accepted.
		Drop("clock", open.x_RayPanel.transform);
		Assert.Null(Item("clock"));
		Assert.True(open.itemForScan.gameObject.activeSelf);
		World.NoErrors();
	}

	[Fact]
	public void AntennaPieceTurnedUprightThenScrewedCompletes()
	{
		Scene.Level();
		AntennPuzzle a = Root<AntennPuzzle>("Antenna");
		Part<AntennPiece>(a, "piece").puzzle = a;
		// The screw hole at (0, -2) starts disabled, so a screw does nothing while the piece is
		// tilted.
		a.enableSprite = Spot<EnableOnApply>(a, "hole", "screw", 0, -2);
		a.enableSprite.enabled = false;
		ShowPuzzle show = Done(a);
		int[] done = Counter(show);
		AntennPuzzle open = Open<AntennPuzzle>(show);
		AntennPiece piece = open.GetComponentInChildren<AntennPiece>();
		// One drag step toward the given offset from the piece, then a release.
		System.Action<float, float> turn = (dx, dy) =>
		{
			Mouse(piece.transform.position + new Vector3(dx, dy));
			piece.SendMessage("OnMouseDrag");
			piece.SendMessage("OnMouseUp");
		};
		Give("screw");
		// A turn toward (2, -1) leaves the screw without effect; a turn almost straight down,
		// toward (0.02, -3), lets it complete the puzzle.
		turn(2, -1);
		Drop("screw", open.enableSprite);
		Assert.Equal(0, done[0]);
		turn(0.02f, -3);
		Drop("screw", open.enableSprite);
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}

	static ShowPuzzle EScale()
	{
		ElectronicScale e = Root<ElectronicScale>("EScale");
		e.massText = Part<TextMesh>(e, "mass");
		Transform scale = Zone(e, "scale");
		// The scale zone has two repeatable triggers, one for "coin" and one for "realcoin", and
		// both leave the item in place.
		e.applyTrigger = Add<ApplyTrigger>(scale, "coin", false);
		e.realCoinApplyTrigger = Add<ApplyTrigger>(scale, "realcoin", false);
		e.applyTrigger.destroyInteractWithObject = e.realCoinApplyTrigger.destroyInteractWithObject = false;
		e.coin = Spot<AddToInventoryLogic>(e, "coin", "Player", 0, 2);
		e.realCoin = Spot<AddToInventoryLogic>(e, "realcoin", "Player", 0, 2);
		// Each coin is a hidden tap spot that gives back an item named after itself. An
		// EnableObject on the scale, reacting to the same id, shows that coin when its item is
		// dropped.
		foreach (AddToInventoryLogic c in new[] { e.coin, e.realCoin })
		{
			c.OneTime = false;
			c.objectToAdd = c.name;
			Add<EnableObject>(scale, c.name, false).target = c.gameObject;
			c.gameObject.SetActive(false);
		}
		return Done(e);
	}

	[Fact]
	public void ElectronicScaleShowsTheCoinWeightAndGivesTheCoinBack()
	{
		Scene.Level();
		ShowPuzzle show = EScale();
		ElectronicScale open = Open<ElectronicScale>(show);
		Give("coin", D("weight", 5));
		Drop("coin", open.transform.Find("scale"));
		// A coin with weight 5 shows "5" and leaves the inventory.
		Assert.Equal("5", open.massText.text);
		Assert.Null(Item("coin"));
		open = Reopen<ElectronicScale>(show);
		Assert.Equal("5", open.massText.text);
		// After reopen, the scale collider stays off while a coin sits on it, so nothing else can
		// be dropped.
		Assert.False(open.transform.Find("scale").collider2D.enabled);
		Scene.Tap(open.coin);
		// Tapping the coin gives it back still carrying weight 5, resets the display to "0", hides
		// the coin and re-enables the collider.
		Assert.Equal(5, Item("coin").GetComponent<InventoryItemValues>().values.GetItem<int>("weight"));
		Assert.Equal("0", open.massText.text);
		Assert.False(open.coin.gameObject.activeSelf);
		Assert.True(open.transform.Find("scale").collider2D.enabled);
		Give("realcoin", D("weight", 7));
		Drop("realcoin", open.transform.Find("scale"));
		open = Reopen<ElectronicScale>(show);
		// After reopen only the real coin is shown, with weight 7.
		Assert.True(open.realCoin.gameObject.activeSelf && !open.coin.gameObject.activeSelf);
		Assert.Equal("7", open.massText.text);
		Scene.Tap(open.realCoin);
		Assert.NotNull(Item("realcoin"));
		Assert.Equal("0", open.massText.text);
		World.NoErrors();
	}

	[Fact]
	public void ElectronicScaleGivesTheRealCoinBackWithItsWeight()
	{
		Scene.Level();
		ShowPuzzle show = EScale();
		ElectronicScale open = Open<ElectronicScale>(show);
		Give("realcoin", D("weight", 7));
		Drop("realcoin", open.transform.Find("scale"));
		Scene.Tap(open.realCoin);
		// The real coin keeps weight 7 through two round trips, one of them across a reopen.
		Assert.Equal(7, Item("realcoin").GetComponent<InventoryItemValues>().values.GetItem<int>("weight"));
		Drop("realcoin", open.transform.Find("scale"));
		open = Reopen<ElectronicScale>(show);
		Assert.Equal("7", open.massText.text);
		Scene.Tap(open.realCoin);
		Assert.Equal(7, Item("realcoin").GetComponent<InventoryItemValues>().values.GetItem<int>("weight"));
		World.NoErrors();
	}

	[Fact]
	public void ScalesArrowGoesToTheItemWeightAndTappingGivesItBack()
	{
		Scene.Level();
		// Tapping the loaded bucket gives back these two items.
		Items("bucketempty", "weightblock_a_2kg");
		Scales s = Root<Scales>("Scales");
		s.arrow = Part<Transform>(s, "arrow");
		s.weightPoints = new Transform[6];
		// Six weight points at x = 0, 0.5, ..., 2.5. The arrow is compared with their local
		// positions.
		for (int i = 0; i < 6; i++) s.weightPoints[i] = Part<Transform>(s, "p" + i, i * 0.5f, -3);
		s.blocks = new[] { Sprite(), Sprite(), Sprite() };
		// The bucket and the block container react to "Player", so both are tapped, and both
		// repeatedly.
		s.bucket = Spot<ApplyTrigger>(s, "bucket", "Player", -2).transform;
		s.bucket.GetComponent<ApplyTrigger>().OneTime = false;
		Part<SpriteRenderer>(s.bucket, "blockRend");
		s.blockContainer = Spot<ApplyTrigger>(s, "block", "Player", 2).gameObject.AddComponent<SpriteRenderer>();
		s.blockContainer.GetComponent<ApplyTrigger>().OneTime = false;
		s.dragArea = Zone(s, "dragArea", 0, 2).gameObject;
		// The drag area accepts a 3 kg block, a bucket holding 2 kg, and an empty bucket.
		Add<ApplyTrigger>(s.dragArea.transform, "weightblock_a_3kg", false);
		Add<ApplyTrigger>(s.dragArea.transform, "bucket_a_2kg", false);
		Add<ApplyTrigger>(s.dragArea.transform, "bucketempty", false);
		ShowPuzzle show = Done(s);
		Scales open = Open<Scales>(show);
		Give("weightblock_a_3kg");
		Drop("weightblock_a_3kg", open.dragArea.transform);
		// 120 frames let the arrow reach its point before the exact comparison.
		Host.RunFrames(120);
		// The 3 kg block puts the arrow on point 3 and shows blocks[2]. It also hides the drag
		// area.
		Assert.Equal(open.weightPoints[3].localPosition, open.arrow.localPosition);
		Assert.Same(s.blocks[2], open.blockContainer.sprite);
		Assert.False(open.dragArea.activeSelf);
		Scene.Tap(open.blockContainer);
		Host.RunFrames(120);
		Assert.NotNull(Item("weightblock_a_3kg"));
		Assert.Equal(open.weightPoints[0].localPosition, open.arrow.localPosition);
		Give("bucket_a_2kg");
		Drop("bucket_a_2kg", open.dragArea.transform);
		open = Reopen<Scales>(show);
		Host.RunFrames(120);
		Assert.True(open.bucket.gameObject.activeSelf);
		// The bucket holding 2 kg puts the arrow on point 4, including after a reopen.
		Assert.Equal(open.weightPoints[4].localPosition, open.arrow.localPosition);
		Scene.Tap(open.bucket);
		Assert.NotNull(Item("bucketempty"));
		Assert.NotNull(Item("weightblock_a_2kg"));
		Assert.True(open.dragArea.activeSelf);
		Host.RunFrames(120);
		Drop("bucketempty", open.dragArea.transform);
		Host.RunFrames(120);
		// The empty bucket puts the arrow on point 2 and shows no block inside.
		Assert.Equal(open.weightPoints[2].localPosition, open.arrow.localPosition);
		Assert.Null(open.bucket.Find("blockRend").GetComponent<SpriteRenderer>().sprite);
		Scene.Tap(open.bucket);
		Assert.NotNull(Item("bucketempty"));
		// Only one inventory item starts with "bucket", so tapping gives the bucket back without a
		// duplicate.
		Assert.Single(Inventory.instance.inventory.FindAll(pair => pair.Key.StartsWith("bucket")));
		World.NoErrors();
	}

	static ShowPuzzle Flask()
	{
		Items("float");
		WaterFlask w = Root<WaterFlask>("Flask");
		w.water = Part<SpriteRenderer>(w, "water").gameObject;
		w.dragArea = Zone(w, "dragArea", -2).gameObject;
		Add<ApplyTrigger>(w.dragArea.transform, "glasswithwater", false);
		w.poplavok = Spot<AddToInventoryLogic>(w, "float", "Player", 2).transform;
		w.poplavok.GetComponent<AddToInventoryLogic>().objectToAdd = "float";
		Add<DestroyOnApply>(w.poplavok, "Player");
		// The float can't be tapped until its collider is enabled.
		w.poplavok.collider2D.enabled = false;
		w.levels = new[] { 0.2f, 0.6f, 1f };
		// Water levels and float heights step in parallel. One glass gives 0.6 and 0; two glasses
		// give 1 and 1.
		w.poplavokLevels = new[] { -1f, 0f, 1f };
		return Done(w);
	}

	[Fact]
	public void WaterFlaskGlassesRaiseWaterAndFloatThenTheFloatIsTaken()
	{
		Scene.Level();
		ShowPuzzle show = Flask();
		WaterFlask open = Open<WaterFlask>(show);
		Give("emptyglass");
		Give("glasswithwater");
		Drop("glasswithwater", open.dragArea.transform);
		open = Reopen<WaterFlask>(show);
		Assert.Equal(0.6f, open.water.renderer.sharedMaterial.GetFloat("_Length"));
		Assert.Equal(0f, open.poplavok.localPosition.y);
		Assert.False(open.poplavok.collider2D.enabled);
		// After one glass, the empty glass is still in the inventory.
		Assert.NotNull(Item("emptyglass"));
		Give("glasswithwater");
		Drop("glasswithwater", open.dragArea.transform);
		Assert.Equal(1f, open.poplavok.localPosition.y);
		Assert.True(open.poplavok.collider2D.enabled);
		Host.RunFrames(10);
		// After the second glass and 10 frames, the empty glass is gone.
		Assert.Null(Item("emptyglass"));
		open = Reopen<WaterFlask>(show);
		Assert.True(open.poplavok.collider2D.enabled);
		Scene.Tap(open.poplavok);
		Assert.NotNull(Item("float"));
		// Tapping the float gives it to the player and destroys it. It stays gone after reopen,
		// and the water stays full.
		Assert.True(open.poplavok == null);
		open = Reopen<WaterFlask>(show);
		Assert.True(open.poplavok == null);
		Assert.Equal(1f, open.water.renderer.sharedMaterial.GetFloat("_Length"));
		World.NoErrors();
	}

	[Fact]
	public void WaterFlaskCompletesWhenTheFloatIsTaken()
	{
		Scene.Level();
		ShowPuzzle show = Flask();
		int[] done = Counter(show);
		WaterFlask open = Open<WaterFlask>(show);
		Give("emptyglass");
		for (int i = 0; i < 2; i++)
		{
			Give("glasswithwater");
			Drop("glasswithwater", open.dragArea.transform);
		}
		Scene.Tap(open.poplavok);
		// Completion is counted after one frame following the tap on the float.
		Host.RunFrames(1);
		Assert.Equal(1, done[0]);
		World.NoErrors();
	}

	static void Syringe(Syringe s)
	{
		s.liquid = Part<SpriteRenderer>(s, "liquid");
		// p0 and p1 are the two ends of the head's travel. The head starts at p0.
		s.p0 = Part<Transform>(s, "p0", -1);
		s.p1 = Part<Transform>(s, "p1", 1);
		s.head = Part<Transform>(s, "head", -1);
	}

	static ShowPuzzle Lab()
	{
		Items("emptysyringe", "syringe", "flask");
		LiquidMakingPuzzle l = Root<LiquidMakingPuzzle>("Liquid");
		l.syringeInventoryId = "syringe";
		l.emptySyringeInventoryId = "emptysyringe";
		l.mainFlask = Zone(l, "mainFlask", 0, -2).gameObject;
		Part<SpriteRenderer>(l.mainFlask.transform, "Liquid");
		// The main flask reacts to a tap ("Player") to check the mix, and to a dropped syringe,
		// which stays in the inventory.
		Add<ApplyTrigger>(l.mainFlask.transform, "Player", false);
		Add<ApplyTrigger>(l.mainFlask.transform, "syringe", false).destroyInteractWithObject = false;
		l.flasks = new ApplyTrigger[2];
		for (int i = 0; i < 2; i++)
		{
			// The source flasks sit at x = -3 and 3 and take the empty syringe repeatedly.
			l.flasks[i] = Spot<ApplyTrigger>(l, "flask" + i, "emptysyringe", 6 * i - 3, 1);
			l.flasks[i].OneTime = false;
			Part<SpriteRenderer>(l.flasks[i], "Liquid").color = i == 0 ? Color.red : Blue;
		}
		l.syringe = Spot<ApplyTrigger>(l, "syringe", "Player", 0, 3).gameObject.AddComponent<Syringe>();
		l.syringe.GetComponent<ApplyTrigger>().OneTime = false;
		Syringe(l.syringe);
		l.syringe.gameObject.SetActive(false);
		// The target mix is half red and half blue.
		l.targetLiquidFormula = new[] { new ColorFloatPair(0.5f, Color.red), new ColorFloatPair(0.5f, Blue) };
		// The empty syringe is given before the puzzle opens.
		Give("emptysyringe");
		return Done(l);
	}

	/// <summary>The empty syringe on a flask, its head pulled to the given fill.</summary>
	static Syringe Fill(LiquidMakingPuzzle lab, int flask, float level)
	{
		Drop("emptysyringe", lab.flasks[flask]);
		Syringe s = lab.syringe;
		// For level 0.5, the head goes midway between p0 (-1) and p1 (1). OnHeadMoved is then
		// called so the syringe takes up the new head position.
		s.head.position = Vector3.Lerp(s.p0.position, s.p1.position, level);
		s.OnHeadMoved();
		return s;
	}

	static void Pour(LiquidMakingPuzzle lab)
	{
		// The tap takes the filled syringe into the inventory as "syringe", and the drop pours it.
		Scene.Tap(lab.syringe);
		Drop("syringe", lab.mainFlask.transform);
	}

	[Fact]
	public void LiquidMixedFromSyringesMatchingTheFormulaGivesTheFlask()
	{
		Scene.Level();
		Syringe zoom = Root<Syringe>("syringeZoom");
		zoom.gameObject.AddComponent<SyringeZoomed>();
		Syringe(zoom);
		ShowPuzzle show = Lab();
		// The zoomed syringe prefab becomes what the "syringe" icon opens. The viewer is
		// registered at the path "zoomedObject".
		Scene.ItemPrefab<InteractWithZoomed>("syringe").GetComponent<InventoryItemDescriptor>().objectToZoom = Asset(zoom).transform;
		ZoomedObject viewer = Root<ZoomedObject>("zoomedObject");
		viewer.gameObject.AddComponent<CenterOnScreen>();
		Part<SpriteRenderer>(viewer, "sprite");
		Asset(viewer, "zoomedObject");
		LiquidMakingPuzzle open = Open<LiquidMakingPuzzle>(show);
		Scene.Tap(open.mainFlask.transform);
		Assert.Equal("This isn't true liquid", Toast);
		Vector3 at = Fill(open, 0, 0.5f).transform.position;
		open = Reopen<LiquidMakingPuzzle>(show);
		// The filled syringe's position and its value of 0.5 survive a reopen.
		Assert.Equal(at, open.syringe.transform.position);
		Assert.Equal(0.5f, open.syringe.value, 3);
		Scene.Tap(open.syringe);
		Item("syringe").SendMessage("OnClick");
		Host.RunFrames(1);
		Syringe zoomed = Object.FindObjectOfType<SyringeZoomed>().GetComponent<Syringe>();
		// Clicking the icon opens the zoom, which shows the same red at 0.5.
		Assert.Equal(Color.red, zoomed.LiquidColor);
		Assert.Equal(0.5f, zoomed.value, 3);
		open = Reopen<LiquidMakingPuzzle>(show);
		Drop("syringe", open.mainFlask.transform);
		Assert.Equal(new Color(1, 0, 0, 1.5f), open.mainFlask.transform.Find("Liquid").GetComponent<SpriteRenderer>().color);
		open.Restart();
		// Restart resets the main flask's liquid colour to black.
		Assert.Equal(Color.black, open.mainFlask.transform.Find("Liquid").GetComponent<SpriteRenderer>().color);
		for (int i = 0; i < 2; i++)
		{
			Fill(open, i, 0.5f);
			Pour(open);
		}
		Scene.Tap(open.mainFlask.transform);
		// The matching mix gives "flask" and destroys the main flask, which stays gone after
		// reopen.
		Assert.NotNull(Item("flask"));
		Assert.True(open.mainFlask == null);
		Assert.True(Reopen<LiquidMakingPuzzle>(show).mainFlask == null);
		World.NoErrors();
	}

	[Fact]
	public void LiquidOffTheFormulaIsRefusedAndEmptySyringesComeBack()
	{
		Scene.Level();
		LiquidMakingPuzzle open = Open<LiquidMakingPuzzle>(Lab());
		Fill(open, 0, 0.5f);
		Pour(open);
		Fill(open, 1, 0.3f);
		Pour(open);
		Scene.Tap(open.mainFlask.transform);
		// Red at 0.5 with blue at 0.3 misses the formula: no flask, and the refusal toast.
		Assert.Null(Item("flask"));
		Assert.Equal("This isn't true liquid", Toast);
		Fill(open, 1, 0.02f);
		Scene.Tap(open.syringe);
		// A syringe filled to only 0.02 is not given back as "syringe" when tapped.
		Assert.Null(Item("syringe"));
		Fill(open, 1, 0.5f);
		open.Restart();
		// Restart hides the filled syringe, returns the empty one and resets the main flask to
		// _Length 0.
		Assert.False(open.syringe.gameObject.activeSelf);
		Assert.NotNull(Item("emptysyringe"));
		Assert.Equal(0f, open.mainFlask.transform.Find("Liquid").GetComponent<SpriteRenderer>().material.GetFloat("_Length"));
		World.NoErrors();
	}
}
