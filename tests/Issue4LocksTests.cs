/*
 * Builds lock, phone, TV and vending puzzles in code, opens them with external Data, drives them
 * with taps or button presses, and checks text, colours, inventory and Done. Reopen returns a new
 * instance, so reassigning p after it checks that entered state survives.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Issue4Helpers;

public class Issue4LocksTests
{
	/// <summary>
	/// Builds n TouchCells with default symbols "01", each tap calling OnClickToCell; targetCode is
	/// only sized to n here, and the tests pass the code through Data.
	/// </summary>
	static SimpleLock Lock(int n)
	{
		return Prefab<SimpleLock>(p =>
		{
			p.targetCode = new int[n];
			p.cells = Enumerable.Range(0, n).Select(i => Add<TouchCell>(p, "cell_" + i)).ToArray();
			foreach (TouchCell c in p.cells) { Text(c); Add<SpriteRenderer>(c, "rend"); c.symbols = "01"; c.OnTouch.Add(new EventDelegate(p, "OnClickToCell")); }
		});
	}

	[Fact]
	public void CombinationLockCyclesExternalSymbolsKeepsThemOnReopenAndOpensOnTheCode()
	{
		Level();
		SimpleLock p = Open(Lock(3), Data("code", "201", "symbols", "ABC"));
		// With symbols "ABC", two taps set cell 0 to state 2 ("C"), and three taps wrap cell 1
		// back to state 0 ("A").
		Tap(p.cells[0], 2);
		Tap(p.cells[1], 3);
		Assert.Equal("CA", p.cells[0].transform.Find("txt").GetComponent<TextMesh>().text + p.cells[1].transform.Find("txt").GetComponent<TextMesh>().text);
		p = Reopen<SimpleLock>(true);
		Assert.Equal(new[] { 2, 0, 0 }, p.cells.Select(c => c.state));
		Assert.Equal(0, Done);
		// After the reopen the states are 2,0,0; one tap on cell 2 gives 2,0,1, which is the code
		// "201".
		Tap(p.cells[2]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void CombinationLockWithExternalColoursPaintsTheCells()
	{
		Level();
		SimpleLock p = Open(Lock(2), Data("code", "10", "color_0", Color.red, "color_1", Color.green));
		// State 1 takes color_1 (green), and with cell 1 still at 0 the cells read "10".
		Tap(p.cells[0]);
		Assert.Equal(Color.green, p.cells[0].transform.Find("rend").GetComponent<SpriteRenderer>().color);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void DigitalSafeTakesTargetAndSymbolsFromExternalDataAndKeepsTheDials()
	{
		Level();
		// The external symbols "123" and target "23" replace the dials' own "09".
		DigitalSafe p = Open(Prefab<DigitalSafe>(d => d.numbers = new[] { Dial(d, "09"), Dial(d, "09") }), Data("target", "23", "symbols", "123"));
		Tap(p.numbers[0]); Tap(p.numbers[1]);
		p = Reopen<DigitalSafe>(true);
		// One tap left each dial on "2", so "22" is one tap short of "23".
		Assert.Equal("22", p.numbers[0].textMesh.text + p.numbers[1].textMesh.text);
		Assert.Equal(0, Done);
		Tap(p.numbers[1]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void DialPlaceholderIsLeftForGood()
	{
		Level();
		// With lastCharIsDefault, "-" shows only until the first tap; taps then run 1, 2, 1, and
		// passing "2" has already completed the safe.
		DigitalSafe p = Open(Prefab<DigitalSafe>(d => { d.target = "2"; d.numbers = new[] { Dial(d, "12-") }; d.numbers[0].lastCharIsDefault = true; }));
		Assert.Equal("-", p.numbers[0].textMesh.text);
		Tap(p.numbers[0]);
		Assert.Equal("1", p.numbers[0].textMesh.text);
		Tap(p.numbers[0], 2);
		Assert.Equal("1", p.numbers[0].textMesh.text);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void PasswordLockEditsKeepsTheEntryFailsThenSucceeds()
	{
		Level();
		PassLock p = Open(Prefab<PassLock>(l =>
		{
			l.screentext = Text(l); l.stateLight = Add<SpriteSwitcher>(l); l.digitsCount = 2;
			foreach (string k in new[] { "1", "2", "3", "c", "enter" }) Add<PuzzleButton>(l, "btn" + k).onClick.Add(new EventDelegate(l, "OnBtnDown"));
		}), Data("password", "12"), s => s.destroyOnComplete = false);
		// c deletes one digit: 1,3 gives "13", c leaves "1", and 3 makes "13" again.
		Press(p, "btn1", "btn3", "btnc", "btn3");
		p = Reopen<PassLock>(true);
		Assert.Equal("13", p.screentext.text);
		// With digitsCount 2 the "2" is dropped, enter fails on "13", and the "1" pressed while
		// FAIL shows is ignored.
		Press(p, "btn2", "btnenter", "btn1");
		Assert.Equal("FAIL", p.screentext.text);
		Assert.Equal(0, Done);
		Host.RunFrames(150);
		Assert.Equal("", p.screentext.text);
		Press(p, "btn1", "btn2", "btnenter");
		Assert.Equal(1, Done);
		// Completion sets stateLight to 2 at once; SUCCESS shows only after more frames.
		Assert.Equal(2, p.stateLight.state);
		Host.RunFrames(150);
		Assert.Equal("SUCCESS", p.screentext.text);
		p = Reopen<PassLock>(true);
		// Once the lock is open, c and enter change nothing.
		Press(p, "btnc", "btnenter");
		Assert.Equal("SUCCESS", p.screentext.text);
		Assert.Equal(2, p.stateLight.state);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void SmartphoneShowsTheMessageOnlyForTheRightCodeAndKeepsIt()
	{
		Level();
		SmartPhone p = Open(Prefab<SmartPhone>(s =>
		{
			s.rightPassword = "12"; s.maxCountOfSimbols = 2; s.currentText = Text(s);
			s.MessageBox = Go(s, "box").transform; s.MessageBox.gameObject.SetActive(false);
			foreach (string k in new[] { "1", "2", "erase", "ok" }) Add<PuzzleButton>(s, k).onClick.Add(new EventDelegate(s, "OnNumberTouched"));
		}));
		// maxCountOfSimbols caps the entry at "11"; erase then 2 gives "12", which shows the box
		// and hides the entry but leaves Done at 0.
		Press(p, "1", "1", "2", "ok");
		Assert.False(p.MessageBox.gameObject.activeSelf);
		Press(p, "erase", "2", "ok");
		Assert.True(p.MessageBox.gameObject.activeSelf);
		Assert.False(p.currentText.renderer.enabled);
		p = Reopen<SmartPhone>(true);
		Assert.True(p.MessageBox.gameObject.activeSelf);
		Assert.Equal("12", p.currentText.text);
		Assert.Equal(0, Done);
		World.NoErrors();
	}

	[Fact]
	public void ColourSafeOpensWhenTheLastPressesSpellTheTarget()
	{
		Level();
		ColorSafe p = Open(Prefab<ColorSafe>(c =>
		{
			c.target = "rgb";
			c.buttons = "rgb".Select(v => Add<ColorSafeButton>(c, v.ToString())).ToArray();
			foreach (ColorSafeButton b in c.buttons) b.value = b.name;
		}));
		// Only the last three presses count: g,r,g fails, and b makes the tail r,g,b.
		Press(p, "g", "r", "g");
		Assert.Equal(0, Done);
		Press(p, "b");
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	static TvRemote Tv()
	{
		return Prefab<TvRemote>(t =>
		{
			// Buttons "1" to "3" reuse ColorSafeButton, with value equal to name.
			t.buttons = "123".Select(v => Add<ColorSafeButton>(t, v.ToString())).ToArray();
			foreach (ColorSafeButton b in t.buttons) b.value = b.name;
			t.spriteSwitcher = Add<SpriteSwitcher>(t); t.noise = Add<SpriteRenderer>(t);
			t.noSignalText = Text(t, "none"); t.channelText = Text(t, "channel");
		});
	}

	[Fact]
	public void TvShowsTheChannelAndCompletesOnTheTargetWithSignal()
	{
		Level();
		TvRemote p = Open(Tv(), Data("targetChannel", "12"));
		Press(p, "1");
		// One digit shows "_" for the second; a third press starts over, and after 130 frames "1"
		// shows without completing.
		Assert.Equal("1_", p.channelText.text);
		Press(p, "3");
		Assert.Equal("13", p.channelText.text);
		Press(p, "1");
		Host.RunFrames(130);
		Assert.Equal("1", p.channelText.text);
		Assert.Equal(0, Done);
		// Entering 12 completes and hides the noise.
		Press(p, "1", "2");
		Assert.Equal(1, Done);
		Assert.False(p.noise.gameObject.activeSelf);
		World.NoErrors();
	}

	[Fact]
	public void TvWithoutSignalNeverCompletes()
	{
		Level();
		// An "antenna" ShowPuzzle as externalItem leaves the TV without signal, so even the right
		// channel does not complete.
		TvRemote p = Open(Tv(), Data("targetChannel", "12"), s => s.externalItem = World.Add<ShowPuzzle>("antenna").gameObject);
		Assert.True(p.noSignalText.gameObject.activeSelf);
		Press(p, "1", "2");
		Assert.Equal(0, Done);
		World.NoErrors();
	}

	static WendingMachine Vending()
	{
		return Prefab<WendingMachine>(w =>
		{
			w.balanceTxt = Text(w, "balance"); w.choiceTxt = Text(w, "choice");
			GameObject go = Go(w, "slot", 0, 0, typeof(BoxCollider2D));
			go.tag = "Interactive"; go.layer = 9;
			go.AddComponent<InteractiveObject>().zoomed = true;
			// Two triggers on one slot, for "coin" and "coinmetal"; neither is one-time, so coins
			// can be dropped again and again.
			w.coinDrag = new[] { go.AddComponent<ApplyTrigger>(), go.AddComponent<ApplyTrigger>() };
			w.coinDrag[0].interactWith = "coin"; w.coinDrag[1].interactWith = "coinmetal";
			w.coinDrag[1].destroyInteractWithObject = w.coinDrag[0].OneTime = w.coinDrag[1].OneTime = false;
			foreach (string k in new[] { "a", "c", "f", "remove", "back" }) Add<PuzzleButton2>(w, k).puzzle = w;
		});
	}

	static int Coins { get { return Singleton<Inventory>.instance.inventory.Count(i => i.Key == "coin"); } }

	[Fact]
	public void VendingMachineCountsCoinsReturnsThemAndSellsForTheCode()
	{
		Level();
		Scene.ItemPrefab<InteractWithZoomed>("coin"); Scene.ItemPrefab<InteractWithZoomed>("soda");
		for (int i = 0; i < 2; i++) Singleton<Inventory>.instance.addToInventory("coin");
		WendingMachine p = Open(Vending(), Data("itemToGive", "soda", "cost", 2, "code", "2,5"));
		// Both dropped coins leave the inventory and still show "2 $" after the reopen; back then
		// returns both.
		DropItem("coin", p.transform.position); DropItem("coin", p.transform.position);
		p = Reopen<WendingMachine>(true);
		Assert.Equal("2 $", p.balanceTxt.text);
		Assert.Equal(0, Coins);
		Press(p, "back", "c", "f");
		Assert.Equal(2, Coins);
		Assert.Equal("CF", p.choiceTxt.text);
		DropItem("coin", p.transform.position); DropItem("coin", p.transform.position);
		// After remove, "a" does not buy, while remove and "f" sells the soda; 40 frames later
		// balance and choice are reset.
		Press(p, "remove", "a");
		Assert.Equal(0, Done);
		Press(p, "remove", "f");
		Assert.Equal(1, Done);
		Assert.NotNull(Singleton<Inventory>.instance.getItemById("soda"));
		Host.RunFrames(40);
		Assert.Equal("0 $", p.balanceTxt.text);
		Assert.Equal("", p.choiceTxt.text);
		World.NoErrors();
	}

	[Fact]
	public void VendingMachineTakesAMetalCoinOnlyAtWeightEight()
	{
		Level();
		Scene.ItemPrefab<InteractWithZoomed>("coinmetal");
		// The Dict given to addToInventory is raised from 5 to 8 between the drops; only at 8 is
		// the coin taken, for 1 $.
		Dict weight = Data("weight", 5);
		Singleton<Inventory>.instance.addToInventory("coinmetal", weight);
		WendingMachine p = Open(Vending(), Data("itemToGive", "soda", "cost", 2, "code", "2,5"));
		DropItem("coinmetal", p.transform.position);
		Assert.Equal("", p.balanceTxt.text);
		weight.SetOrAdd("weight", 8);
		DropItem("coinmetal", p.transform.position);
		Assert.Equal("1 $", p.balanceTxt.text);
		Assert.Null(Singleton<Inventory>.instance.getItemById("coinmetal"));
		World.NoErrors();
	}
}
