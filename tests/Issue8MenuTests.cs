/*
 * Tests the menu-side screens: coin and refill counters, the shop, the energy keys and timer, the
 * daily reward, the parental gate, level-select marks and chapter counts, settings with
 * localization reload, and the mute, language and follow buttons. Each test builds components
 * inactive, fills their fields, wakes them, then advances frames or simulated seconds and clicks.
 * A store purchase succeeds only when NextMarketPurchaseSucceeds is set just before the click;
 * otherwise the tests expect nothing granted. Every test ends with NoErrors, so any logged error
 * fails it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Issue8Helpers;
using static World;
using static Xunit.Assert;

public class Issue8MenuTests
{
	/// <summary>
	/// This works only after a Level or StartUp call has set the GUI camera.
	/// </summary>
	static Transform Gui { get { return Scene.GuiCamera.transform; } }

	[Fact]
	public void CoinLabelsFollowTheStoreBalance()
	{
		// The level starts with 40 coins, as the "x40" label shows.
		Level("Level2-1", 40);
		var panel = Off<CoinPanel>("CoinPanel", Gui);
		panel.textLabel = Label("Coins", panel);
		var coins = Off<ShowVGCount>("CoinCount", Gui);
		var refills = Off<ShowVGCount>("RefillCount", Gui);
		coins.id = "currency_coin";
		coins.format = "x{0}";
		refills.id = "pr_refill_keys";
		Wake(panel, coins, refills);
		Func<string> labels = () => panel.textLabel.text + "|" + coins.GetComponent<UILabel>().text + "|" + refills.GetComponent<UILabel>().text;
		Frame();
		// After one frame the ShowVGCount labels show the balances, but the coin panel stays empty
		// until two seconds pass. From then on every label follows store changes at once: 40 + 60
		// = 100, then 100 − 30 = 70, while refill keys go from 0 to 1.
		Equal("|x40|0", labels());
		Seconds(2);
		Equal("40|x40|0", labels());
		StoreInventory.GiveItem("currency_coin", 60);
		Equal("100|x100|0", labels());
		StoreInventory.GiveItem("pr_refill_keys", 1);
		StoreInventory.TakeItem("currency_coin", 30);
		Equal("70|x70|1", labels());
		NoErrors();
	}

	[Fact]
	public void ShopListsPacksGrantsOnlyPaidOnesAndRestores()
	{
		Level("LevelsScene");
		var shop = Off<ShopManager>("Shop", Gui);
		var builder = shop.gameObject.AddComponent<ShopBuilder>();
		var t = shop.transform;
		shop.hintsShop = Go("CoinsTab", t, false);
		Label("Coins", (shop.coinsBar = Go("CoinsBar", Gui, false)));
		shop.coinsBtn = Add<UIButton>("CoinsBtn", t).gameObject;
		shop.levelsUIManager = Add<LevelsUIManager>().gameObject;
		shop.shopNameLbl = Label("Title", t);
		// The restore and close buttons are wired to the shop's handlers by method name.
		Btn("RestoreBtn", shop, "onRestoreBtnClicked", t);
		Btn("CloseBtn", shop, "onCloseBtnClicked", t);
		builder.coinScrollView = Add<UIScrollView>("Scroll", t);
		builder.coinsGrid = Add<UIGrid>("Grid", builder.coinScrollView.transform);
		builder.processingWindow = Go("Processing", t, false);
		builder.processTween = builder.processingWindow.AddComponent<TweenRotation>();
		var pack = Off<Data>("Pack");
		pack.gameObject.AddComponent<UIEventListener>();
		pack.gameObject.AddComponent<UIDragScrollView>();
		pack.Add("coinSprite", Add<UISprite>("Icon", pack.transform));
		Label("count", pack);
		Label("price", pack);
		// Each pack in the grid is instantiated from this registered prefab. Its Data entry and
		// child labels are what the shop fills in.
		Host.RegisterPrefab("prefabs/Pack", pack.gameObject);
		Wake(pack);
		builder.coinPuckPref = pack.gameObject;
		var button = Add<ShopButton>("ShopButton", Gui);
		button.shop = shop.gameObject;
		Click(Btn("ShopBtn", button, "onClick", Gui));
		var packs = builder.coinsGrid.GetChildList();
		// The three packs appear in store order. The largest shows count 1200 and a price
		// containing 7.99.
		Equal(new[] { "100_coins_100", "500_coins_500", "1200_coins_1200" }, packs.ConvertAll(p => p.name));
		Equal("1200", packs[2].Find("count").GetComponent<UILabel>().text);
		Contains("7.99", packs[2].Find("price").GetComponent<UILabel>().text);
		// Without the success flag, a pack click grants nothing and leaves the coins bar shown
		// with processing hidden. With the flag, 500 coins arrive and the grid still has 3 packs.
		Click(packs[1]);
		True(Coins == 0 && Shown(shop.coinsBar) && Hidden(builder.processingWindow));
		SoomlaStandIn.NextMarketPurchaseSucceeds = true;
		Click(builder.coinsGrid.GetChildList()[1]);
		Equal((500, "500", 3), (Coins, shop.coinsBar.GetComponentInChildren<UILabel>().text, builder.coinsGrid.GetChildList().Count));
		False(builder.processingWindow.activeSelf);
		Click(t, "RestoreBtn");
		// Restore marks on the level manager that the restore came from the button.
		True(shop.levelsUIManager.GetComponent<LevelsUIManager>().restoreByBtn);
		Click(t, "CloseBtn");
		True(Hidden(shop.gameObject, shop.coinsBar));
		NoErrors();
	}

	[Fact]
	public void KeysAndTimerShownAndOnlyAPaidRefillGivesKeys()
	{
		Level();
		var ui = Energy();
		var refill = Off<RefillPopup>("RefillPopup", Gui);
		refill.processingWindow = Go("Processing", refill, false);
		refill.processTween = refill.processingWindow.AddComponent<TweenRotation>();
		Btn("RefillBtn", refill, "onRefillBtnClicked", refill);
		Frame();
		// Each key sprite named "key_on" counts as 1, followed by the timer text and " +" when the
		// add button is visible. Full energy gives "1,1,1,1,1 " with an empty timer.
		Func<string> keys = () => string.Join(",", Array.ConvertAll(ui.keys, k => k.spriteName == "key_on" ? 1 : 0)) + " " + ui.timerLabel.text + (ui.addBtn.gameObject.activeSelf ? " +" : "");
		Equal("1,1,1,1,1 ", keys());
		GameEnergy.instance.UseMana(2);
		// Spending 2 keys starts a 30:00 timer and shows the add button. One simulated second
		// later it reads 29:59.
		Equal("1,1,1,0,0 30:00 +", keys());
		Seconds(1);
		Equal("1,1,1,0,0 29:59 +", keys());
		Click(ui.addBtn);
		Wake(refill);
		Click(refill, "RefillBtn");
		// An unpaid refill click leaves the popup open with processing hidden. Only the paid click
		// closes it and restores all 5 keys.
		True(GameEnergy.instance.Manas == 4 && refill.gameObject.activeSelf && !refill.processingWindow.activeSelf);
		SoomlaStandIn.NextMarketPurchaseSucceeds = true;
		Click(refill, "RefillBtn");
		False(refill.gameObject.activeSelf);
		Equal((5, "1,1,1,1,1 "), (GameEnergy.instance.Manas, keys()));
		NoErrors();
	}

	/// <summary>
	/// Seven day slots are built. Each has coins, check and today parts stored in Data under the
	/// names that Day reads.
	/// </summary>
	static DailyRewardUI Reward()
	{
		var ui = Off<DailyRewardUI>("DailyReward");
		ui.popup = Go("Popup", ui, false);
		ui.grid = Add<UIGrid>("Grid", ui.popup.transform);
		for (int i = 0; i < 7; i++)
		{
			var day = Add<UISprite>("Day" + i, ui.grid.transform).gameObject.AddComponent<Data>();
			day.Add("coins", Label("Coins", day).gameObject);
			day.Add("check", Go("Check", day, false));
			day.Add("today", Go("Today", day, false));
		}
		ui.collectButton = Btn("CollectBtn", ui, "OnCollectBtnClick", ui.popup);
		Wake(ui);
		Frame();
		return ui;
	}

	/// <summary>
	/// Errors are checked first so a failure is blamed on the session that caused it. Fresh is
	/// given the persistent data path so saved data carries into the relaunch.
	/// </summary>
	static void Relaunch()
	{
		NoErrors();
		Fresh(Application.persistentDataPath);
		SoomlaStore.Initialize(new PlayroomStoreAssets());
	}

	/// <summary>
	/// Returns whether the named marker of day slot i is active.
	/// </summary>
	static bool Day(DailyRewardUI ui, int i, string part) { return ui.grid.GetChildList()[i].GetComponent<Data>().GetItem<GameObject>(part).activeSelf; }

	[Fact]
	public void DailyRewardGivesItsCoinsOnceADay()
	{
		Level();
		var ui = Reward();
		// On first launch the popup shows with day 0 as today, and the seventh slot offers 100.
		// Collecting gives 20 coins and checks day 0. The popup closes within 0.7 s.
		True(ui.popup.activeSelf && Day(ui, 0, "today"));
		Equal("100", ui.grid.GetChildList()[6].GetComponentInChildren<UILabel>().text);
		Click(ui.collectButton);
		True(Coins == 20 && Day(ui, 0, "check"));
		Seconds(0.7f);
		False(ui.popup.activeSelf);
		// Relaunching the same day shows no popup. Moving lastRewardTime back one day and saving
		// makes the next launch offer day 1, and collecting it brings the total to 20 + 30 = 50.
		Relaunch();
		False(Reward().popup.activeSelf);
		UserData.instance.lastRewardTime = DateTime.Now.AddDays(-1);
		UserData.instance.saveLocal();
		Relaunch();
		ui = Reward();
		True(ui.popup.activeSelf && Day(ui, 0, "check") && Day(ui, 1, "today"));
		Click(ui.collectButton);
		Equal(20 + 30, Coins);
		NoErrors();
	}

	[Fact]
	public void ParentalGatePassesOnlyTheRightAnswer()
	{
		Fresh();
		var gate = Off<ParentalGate>("ParentalGate");
		var popup = gate.parentGatePopup = Go("GatePopup", gate, false);
		gate.answerLbl = Label("Answer", Add<UIInput>("Input", popup.transform));
		gate.question = Label("Question", popup);
		Btn("AnswerBtn", gate, "onAnswerBtnClick", popup);
		Btn("CancelBtn", gate, "onCancelBtnClick", popup);
		Wake(gate);
		var results = new List<string>();
		// The offset 0 enters the correct product, 1 enters a wrong one, and -1 cancels. The
		// question is read as operands at words 0 and 2; for "3 x 4", offset 1 enters 13.
		foreach (int offset in new[] { 0, 1, -1 })
		{
			gate.ShowDialog((answered, right) => results.Add(answered + "," + right));
			string[] q = gate.question.text.Split(' ');
			gate.answerLbl.text = (int.Parse(q[0]) * int.Parse(q[2]) + offset).ToString();
			Click(popup, offset < 0 ? "CancelBtn" : "AnswerBtn");
			False(popup.activeSelf);
		}
		// Each callback records whether the gate was answered and whether the answer was right.
		Equal(new[] { "True,True", "True,False", "False,False" }, results);
		NoErrors();
	}

	/// <summary>
	/// Builds one "L2-n" button whose LevelCompleted child has hidden lock, key and paid parts and
	/// a number label with a color tween.
	/// </summary>
	static LevelCompleted LevelButton(Transform grid, int n)
	{
		var b = Add<UIButton>("L2-" + n, grid);
		var l = Off<LevelCompleted>("Completed", b);
		l.gameObject.AddComponent<UISprite>();
		l.levelLock = Go("Lock", l, false).AddComponent<UISprite>();
		l.key = Go("Key", l, false).AddComponent<UISprite>();
		Label("Price", (l.paid = Go("Paid", l, false).AddComponent<UISprite>()));
		(l.levelNumberLable = Label("Number", b)).gameObject.AddComponent<TweenColor>();
		Wake(l);
		return l;
	}

	/// <summary>
	/// Returns "off" for a disabled button, then the names of the visible parts: the completed
	/// mark, key, lock and paid. For example, a finished open level gives " Completed".
	/// </summary>
	static string State(LevelCompleted l)
	{
		string s = l.transform.parent.GetComponent<UIButton>().isEnabled ? "" : "off";
		s += l.GetComponent<UISprite>().enabled ? " " + l.name : "";
		foreach (Component c in new Component[] { l.key, l.levelLock, l.paid }) s += c.gameObject.activeInHierarchy ? " " + c.name : "";
		return s;
	}

	[Fact]
	public void LevelSelectShowsMarksLocksKeysPricesAndCounts()
	{
		Fresh();
		PlayerPrefs.SetInt("firstTime", 1);
		True(StartUp.Run());
		// Five Level0 levels and Level2-1 are complete, and Level2-2 is unlocked. The expected
		// marks follow: level 1 done, level 2 open and bare, level 3 locked with a key, and level
		// 10 locked and paid at 1.99.
		foreach (string level in new[] { "Level0-1", "Level0-2", "Level0-3", "Level0-4", "Level0-5", "Level2-1" })
			UserData.instance.LevelCompleted(level);
		UserData.instance.LevelUnlocked("Level2-2");
		var chapters = Go("Chapters").transform;
		var counts = new LevelsCount[2];
		for (int i = 0; i < 2; i++)
		{
			var c = counts[i] = Off<LevelsCount>("Count", Go("ChapterBtn" + (1 + 2 * i), chapters));
			(c.medallion = Go("Medallion", c, false).AddComponent<UISprite>()).gameObject.AddComponent<TweenScale>();
			c.gameObject.AddComponent<UILabel>();
			Wake(c);
		}
		var grid = Go("Chapter2").transform;
		var levels = new LevelCompleted[10];
		for (int n = 1; n <= 10; n++) levels[n - 1] = LevelButton(grid, n);
		var back = Add<ChaprerBackButton>();
		back.levelsGrid = grid;
		back.chaptersPanel = chapters;
		back.completedLevelsCount = Label("Done", null);
		Frame();
		Equal(new[] { " Completed", "", "off Key Lock", "off Lock Paid" }, Array.ConvertAll(new[] { 0, 1, 2, 9 }, i => State(levels[i])));
		True(levels[9].IsPaidLevel);
		Contains("1.99", levels[9].paid.GetComponentInChildren<UILabel>().text);
		// The first counter reads 5/5 and shows its medallion. The second reads 1/10 without one.
		Equal(("5/5", "1/10", "0"), (counts[0].GetComponent<UILabel>().text, counts[1].GetComponent<UILabel>().text, PlayerPrefs.GetString("comletedChapters")));
		True(counts[0].medallion.gameObject.activeSelf && !counts[1].medallion.gameObject.activeSelf);
		chapters.gameObject.SetActive(false);
		// Back empties the level grid, reopens the chapters panel and hides the completed count.
		Click(back);
		Equal(0, grid.childCount);
		True(chapters.gameObject.activeSelf && !back.completedLevelsCount.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void SettingsSlideAndReloadRedownloadsLocalization()
	{
		Fresh();
		// Downloads are counted by their failure log lines: one at startup once GameConfig exists,
		// and a second after Reload.
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", null);
		var settings = Off<SettingsManager>("Settings");
		var reload = settings.reloadBtn = Btn("ReloadBtn", settings, "OnReloadBtnClick", settings);
		var reloadLabel = Label("Label", reload);
		settings.SettingsBackground = settings.gameObject.AddComponent<TweenScale>();
		settings.ShopButton = Go("ShopButton");
		settings.SettingsPanel = Go("Panel", settings, false);
		Btn("SettingsBtn", settings, "SettingsButton", settings);
		var text = Label("Text", null);
		text.gameObject.AddComponent<UILocalize>().key = "Reload";
		Wake(settings);
		Frame();
		// Each settings click takes effect within a second. The first opens the panel and hides
		// the shop button, and the second reverses both.
		foreach (bool open in new[] { true, false })
		{
			Click(settings, "SettingsBtn");
			Seconds(1);
			True(settings.SettingsPanel.activeSelf == open && settings.ShopButton.activeSelf != open);
		}
		Func<int> downloads = () => Host.Logs.FindAll(l => l.StartsWith("Localization download failed")).Count;
		True(GameConfig.instance != null && Host.RunUntil(() => downloads() == 1, 600));
		Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English\nReload,Reload!\n"));
		reload.SendMessage("OnClick");
		// While reloading, the button reads "Loading..." and is disabled, and localized text is
		// unchanged. When it finishes, the label is restored and the text uses the loaded CSV.
		Equal(("Loading...", false, "Reload"), (reloadLabel.text, reload.isEnabled, text.text));
		True(Host.RunUntil(() => reload.isEnabled, 600));
		Equal(("Reload", "Reload!", 2), (reloadLabel.text, text.text, downloads()));
		NoErrors();
	}

	[Fact]
	public void MuteLanguageAndFollowButtons()
	{
		Fresh();
		Add<AudioManager>();
		Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English,Russian,German\nLanguageNativeName,English,Русский,Deutsch\nFlag,flag_en,flag_ru,flag_de\n"));
		var mute = Off<SoundMuteController>("Sound");
		mute.gameObject.AddComponent<UISprite>();
		mute.gameObject.AddComponent<UIButton>();
		Wake(mute);
		Frame();
		string sound = "";
		// The click happens after each reading, so the three readings are the start, after one
		// click and after two.
		for (int i = 0; i < 3; i++, Click(mute)) sound += AudioManager.instance.muted + ":" + mute.GetComponent<UISprite>().spriteName + " ";
		Equal("False:SoundOn True:SoundOff False:SoundOn ", sound);
		string seen = "";
		// Language carries over between new selectors. From English, three right clicks go
		// Russian, German, then back to English, and two left clicks go German, then Russian.
		for (int i = 0; i < 5; i++)
		{
			var language = Add<LanguageChangeController>("Language" + i);
			language.flag = Add<UISprite>("Flag", language.transform);
			Btn("RightArrow", language, "ChangeLanguageOnClick", language);
			Btn("LeftArrow", language, "ChangeLanguageOnClick", language);
			Frame();
			Click(language, i < 3 ? "RightArrow" : "LeftArrow");
			seen += Localization.language + ":" + language.flag.spriteName + " ";
		}
		Equal("Russian:flag_ru German:flag_de English:flag_en German:flag_de Russian:flag_ru ", seen);
		var follow = Add<Following>();
		// The logs are cleared so that only the analytics and URL lines from the two follow clicks
		// are compared.
		Host.Logs.Clear();
		Click(Btn("Facebook", follow, "OnButtonDown"));
		Click(Btn("Twitter", follow, "OnButtonDown"));
		Equal(new[] { "GA design Follow:Facebook", "OpenURL: https://www.facebook.com/sample.studio.page",
			"GA design Follow:Twitter", "OpenURL: https://twitter.com/SampleStudio" }, Host.Logs);
		NoErrors();
	}

	[Fact]
	public void LanguageSelectorOpensAndCyclesOffline()
	{
		Fresh();
		// Here StartUp runs without the firstTime pref. One right click followed by one left click
		// returns to English.
		True(StartUp.Run());
		var language = Off<LanguageChangeController>("Language");
		language.flag = Add<UISprite>("Flag", language.transform);
		Btn("RightArrow", language, "ChangeLanguageOnClick", language);
		Btn("LeftArrow", language, "ChangeLanguageOnClick", language);
		Wake(language);
		Frame();
		Click(language, "RightArrow");
		Click(language, "LeftArrow");
		Equal("English:flag_en", Localization.language + ":" + language.flag.spriteName);
		NoErrors();
	}
}
