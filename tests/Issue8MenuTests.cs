using System;
using System.Text;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Issue8Helpers;
using static World;
using static Xunit.Assert;

public class Issue8MenuTests
{
	static LevelCompleted LevelButton(Transform grid, int n)
	{
		var b = Add<UIButton>("L2-" + n, grid);
		b.gameObject.AddComponent<BoxCollider>();
		var l = Off<LevelCompleted>("Completed", b);
		l.gameObject.AddComponent<UISprite>();
		l.levelLock = Go("Lock", b, false).AddComponent<UISprite>();
		l.key = Go("Key", b, false).AddComponent<UISprite>();
		Label("Price", (l.paid = Go("Paid", b, false).AddComponent<UISprite>()));
		(l.levelNumberLable = Label("Number", b)).gameObject.AddComponent<TweenColor>();
		l.gameObject.SetActive(true);
		return l;
	}

	static string State(LevelCompleted l)
	{
		string s = l.transform.parent.GetComponent<UIButton>().isEnabled ? "" : "off";
		foreach (Component c in new Component[] { l, l.key, l.levelLock, l.paid }) s += c.gameObject.activeSelf ? " " + c.name : "";
		return s;
	}

	[Fact]
	public void LevelSelectShowsMarksLocksKeysPricesAndCountsAndGoesBackToChapters()
	{
		Fresh();
		Device();
		PlayerPrefs.SetInt("firstTime", 1);
		True(StartUp.Run());
		foreach (string level in new[] { "Level0-1", "Level0-2", "Level0-3", "Level0-4", "Level0-5", "Level2-1" })
			UserData.instance.LevelCompleted(level);
		UserData.instance.LevelUnlocked("Level2-2");
		var chapters = Go("Chapters").transform;
		var counts = new LevelsCount[2];
		for (int i = 0; i < 2; i++)
		{
			counts[i] = Off<LevelsCount>("Count", Go("ChapterBtn" + (1 + 2 * i), chapters));
			counts[i].medallion = Go("Medallion", counts[i], false).AddComponent<UISprite>();
			counts[i].medallion.gameObject.AddComponent<TweenScale>();
			counts[i].gameObject.AddComponent<UILabel>();
			counts[i].gameObject.SetActive(true);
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
		Equal("10", levels[9].levelNumberLable.text);
		Contains("1.99", levels[9].paid.GetComponentInChildren<UILabel>().text);
		Equal(("5/5", "1/10", "0"), (counts[0].GetComponent<UILabel>().text, counts[1].GetComponent<UILabel>().text, PlayerPrefs.GetString("comletedChapters")));
		True(counts[0].medallion.gameObject.activeSelf && !counts[1].medallion.gameObject.activeSelf);

		SoomlaStandIn.NextMarketPurchaseSucceeds = true;
		StoreInventory.BuyItem("pr_l2_10");
		var bought = LevelButton(Go("Chapter2").transform, 10);
		chapters.gameObject.SetActive(false);
		Frame();
		Equal("off Key Lock", State(bought));
		Click(back);
		Equal(0, grid.childCount);
		True(chapters.gameObject.activeSelf && !back.completedLevelsCount.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void SettingsSlideInAndOutAndReloadRedownloadsTheLocalization()
	{
		Fresh();
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", null);
		var settings = Off<SettingsManager>("Settings");
		var reload = settings.reloadBtn = Btn("ReloadBtn", settings, "OnReloadBtnClick", settings);
		reload.gameObject.AddComponent<BoxCollider>();
		var reloadLabel = Label("Label", reload);
		(settings.SettingsBackground = settings.gameObject.AddComponent<TweenScale>()).to = Vector3.one * 2;
		settings.ShopButton = Go("ShopButton");
		settings.SettingsPanel = Go("Panel", settings, false);
		Btn("SettingsBtn", settings, "SettingsButton", settings);
		var text = Label("Text", null);
		text.gameObject.AddComponent<UILocalize>().key = "Reload";
		settings.gameObject.SetActive(true);
		Frame();
		foreach (bool open in new[] { true, false })
		{
			Click(settings, "SettingsBtn");
			Seconds(1);
			True(settings.SettingsPanel.activeSelf == open && settings.ShopButton.activeSelf != open);
			Equal(Vector3.one * (open ? 2 : 1), settings.transform.localScale);
		}
		Func<int> downloads = () => Host.Logs.FindAll(l => l.StartsWith("Localization download failed")).Count;
		True(GameConfig.instance != null && Host.RunUntil(() => downloads() == 1, 600));
		Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English\nReload,Reload!\n"));
		reload.SendMessage("OnClick");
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
		mute.gameObject.SetActive(true);
		Frame();
		string sound = "";
		for (int i = 0; i < 3; i++, Click(mute)) sound += AudioManager.instance.muted + ":" + mute.GetComponent<UISprite>().spriteName + " ";
		Equal("False:SoundOn True:SoundOff False:SoundOn ", sound);
		string seen = "";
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
		Host.Logs.Clear();
		Click(Btn("Facebook", follow, "OnButtonDown"));
		Click(Btn("Twitter", follow, "OnButtonDown"));
		Equal(new[] { "GA design Follow:Facebook", "OpenURL: https://www.facebook.com/sample.studio.page",
			"GA design Follow:Twitter", "OpenURL: https://twitter.com/SampleStudio" }, Host.Logs);
		NoErrors();
	}
}
