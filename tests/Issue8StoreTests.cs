using System;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Issue8Helpers;
using static World;
using static Xunit.Assert;

public class Issue8StoreTests
{
	static Transform Gui { get { return Scene.GuiCamera.transform; } }

	[Fact]
	public void CoinLabelsFollowTheStoreBalance()
	{
		Level("Level2-1", 40);
		var panel = Off<CoinPanel>("CoinPanel", Gui);
		panel.textLabel = Label("Coins", panel);
		var coins = Off<ShowVGCount>("CoinCount", Gui);
		var refills = Off<ShowVGCount>("RefillCount", Gui);
		coins.id = "currency_coin";
		coins.format = "x{0}";
		refills.id = "pr_refill_keys";
		var pop = coins.gameObject.AddComponent<TweenScale>();
		foreach (Component c in new Component[] { panel, coins, refills }) c.gameObject.SetActive(true);
		Func<string> labels = () => panel.textLabel.text + "|" + coins.GetComponent<UILabel>().text + "|" + refills.GetComponent<UILabel>().text;
		Frame();
		Equal("|x40|0", labels());
		Seconds(2);
		Equal("40|x40|0", labels());
		pop.enabled = false;
		StoreInventory.GiveItem("currency_coin", 60);
		True(pop.enabled);
		Equal("100|x100|0", labels());
		StoreInventory.GiveItem("pr_refill_keys", 1);
		StoreInventory.TakeItem("currency_coin", 30);
		Equal("70|x70|1", labels());
		NoErrors();
	}

	[Fact]
	public void ShopListsCoinPacksGrantsOnlyPaidOnesAndRestores()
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
		Btn("RestoreBtn", shop, "onRestoreBtnClicked", t);
		Btn("CloseBtn", shop, "onCloseBtnClicked", t);
		builder.coinScrollView = Add<UIScrollView>("Scroll", t);
		builder.coinsGrid = Add<UIGrid>("Grid", builder.coinScrollView.transform);
		builder.processingWindow = Go("Processing", t, false);
		builder.processTween = builder.processingWindow.AddComponent<TweenRotation>();
		var pack = Off<Data>("Pack");
		pack.gameObject.AddComponent<UIEventListener>();
		pack.gameObject.AddComponent<UIDragScrollView>();
		pack.data = new Dict();
		pack.Add("coinSprite", Add<UISprite>("Icon", pack.transform));
		Label("count", pack);
		Label("price", pack);
		Host.RegisterPrefab("prefabs/Pack", pack.gameObject);
		pack.gameObject.SetActive(true);
		builder.coinPuckPref = pack.gameObject;
		var button = Add<ShopButton>("ShopButton", Gui);
		button.shop = shop.gameObject;
		Click(Btn("ShopBtn", button, "onClick", Gui));
		var packs = builder.coinsGrid.GetChildList();
		Equal(new[] { "100_coins_100", "500_coins_500", "1200_coins_1200" }, packs.ConvertAll(p => p.name));
		Equal(("1200", "pack2"), (packs[2].Find("count").GetComponent<UILabel>().text, packs[1].GetComponent<Data>().GetItem<UISprite>("coinSprite").spriteName));
		Contains("7.99", packs[2].Find("price").GetComponent<UILabel>().text);
		Click(packs[1]);
		True(Coins == 0 && Shown(shop.coinsBar) && Hidden(builder.processingWindow));
		SoomlaStandIn.NextMarketPurchaseSucceeds = true;
		Click(builder.coinsGrid.GetChildList()[1]);
		Equal((500, "500", 3), (Coins, shop.coinsBar.GetComponentInChildren<UILabel>().text, builder.coinsGrid.GetChildList().Count));
		False(builder.processingWindow.activeSelf);
		Click(t, "RestoreBtn");
		True(shop.levelsUIManager.GetComponent<LevelsUIManager>().restoreByBtn);
		Click(t, "CloseBtn");
		True(Hidden(shop.gameObject, shop.coinsBar));
		NoErrors();
	}

	[Fact]
	public void KeysAndRefillTimeShownAndOnlyAPaidRefillGivesKeys()
	{
		Level();
		var ui = Energy();
		var refill = Off<RefillPopup>("RefillPopup", Gui);
		refill.processingWindow = Go("Processing", refill, false);
		refill.processTween = refill.processingWindow.AddComponent<TweenRotation>();
		Btn("RefillBtn", refill, "onRefillBtnClicked", refill);
		Frame();
		Func<string> keys = () => string.Join(",", Array.ConvertAll(ui.keys, k => k.spriteName == "key_on" ? 1 : 0)) + " " + ui.timerLabel.text + (ui.addBtn.gameObject.activeSelf ? " +" : "");
		Equal("1,1,1,1,1 ", keys());
		GameEnergy.instance.UseMana(2);
		Equal("1,1,1,0,0 30:00 +", keys());
		Seconds(1);
		Equal("1,1,1,0,0 29:59 +", keys());
		Click(ui.addBtn);
		refill.gameObject.SetActive(true);
		Click(refill, "RefillBtn");
		Equal(4, GameEnergy.instance.Manas);
		True(refill.gameObject.activeSelf && !refill.processingWindow.activeSelf);
		SoomlaStandIn.NextMarketPurchaseSucceeds = true;
		Click(refill, "RefillBtn");
		False(refill.gameObject.activeSelf);
		Equal((5, "1,1,1,1,1 "), (GameEnergy.instance.Manas, keys()));
		NoErrors();
	}

	static DailyRewardUI Reward()
	{
		var ui = Off<DailyRewardUI>("DailyReward");
		ui.popup = Go("Popup", ui, false);
		ui.grid = Add<UIGrid>("Grid", ui.popup.transform);
		for (int i = 0; i < 7; i++)
		{
			var day = Add<UISprite>("Day" + i, ui.grid.transform).gameObject.AddComponent<Data>();
			day.data = new Dict();
			day.Add("coins", Label("Coins", day).gameObject);
			day.Add("check", Go("Check", day, false));
			day.Add("today", Go("Today", day, false));
		}
		ui.collectButton = Btn("CollectBtn", ui, "OnCollectBtnClick", ui.popup);
		ui.collectButton.gameObject.AddComponent<BoxCollider>();
		ui.back = "back";
		ui.todayBack = "today";
		ui.gameObject.SetActive(true);
		Frame();
		return ui;
	}

	static void Relaunch()
	{
		NoErrors();
		Fresh(Application.persistentDataPath);
		Device();
		SoomlaStore.Initialize(new PlayroomStoreAssets());
	}

	static bool Day(DailyRewardUI ui, int i, string part) { return ui.grid.GetChildList()[i].GetComponent<Data>().GetItem<GameObject>(part).activeSelf; }

	[Fact]
	public void DailyRewardGivesItsCoinsOnceADay()
	{
		Level();
		var ui = Reward();
		True(ui.popup.activeSelf && Day(ui, 0, "today"));
		Equal(("today", "100"), (ui.grid.GetChildList()[0].GetComponent<UISprite>().spriteName, ui.grid.GetChildList()[6].GetComponentInChildren<UILabel>().text));
		Click(ui.collectButton);
		Click(ui.collectButton);
		True(Coins == 20 && Day(ui, 0, "check"));
		Seconds(0.7f);
		False(ui.popup.activeSelf);
		Relaunch();
		False(Reward().popup.activeSelf);
		UserData.instance.lastRewardTime = DateTime.Now.AddDays(-1);
		UserData.instance.saveLocal();
		Relaunch();
		ui = Reward();
		True(ui.popup.activeSelf && Day(ui, 0, "check") && Day(ui, 1, "today"));
		Click(ui.collectButton);
		Equal(30, Coins);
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
		gate.gameObject.SetActive(true);
		var results = new List<string>();
		foreach (int offset in new[] { 0, 1, -1 })
		{
			gate.ShowDialog((answered, right) => results.Add(answered + "," + right));
			string[] q = gate.question.text.Split(' ');
			gate.answerLbl.text = (int.Parse(q[0]) * int.Parse(q[2]) + offset).ToString();
			Click(popup, offset < 0 ? "CancelBtn" : "AnswerBtn");
			False(popup.activeSelf);
		}
		Equal(new[] { "True,True", "True,False", "False,False" }, results);
		NoErrors();
	}
}
