/*
 * Drives the game's startup and core services end to end inside a simulated engine host. Each test
 * resets the world with World.Fresh, then runs StartUp.Run or single components and advances
 * frames through Host. It then checks scenes, balances, config values and logs. Remote config is
 * served by a local HTTP server whose address reaches the engine's downloads through the
 * UNITY_WWW_REDIRECT variable, which each such test clears again in a finally block. Passing a
 * device id back to World.Fresh starts a new world that still sees that device's saved data, which
 * is how returning players and persistence are checked.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class Issue2StartupTests
{
	/// <summary>
	/// Read through the store inventory on every access, so the second run's value comes from
	/// whatever the device kept rather than from a local copy.
	/// </summary>
	static int Coins { get { return StoreInventory.GetItemBalance("currency_coin"); } }

	[Fact]
	public void FirstRunGivesCoinsAndTheTutorialThenTheMenu()
	{
		// The device id is kept so the second half can start a new world on the same device.
		string device = World.Fresh();
		// First run: the tutorial level Level0-1 loads, 200 coins and 5 manas are granted, the
		// refill item is registered and a BaseInitializer exists.
		Assert.True(StartUp.Run());
		Assert.Equal("Level0-1", Application.loadedLevelName);
		Assert.Equal(200, Coins);
		Assert.Equal(5, GameEnergy.instance.Manas);
		Assert.NotNull(StoreInfo.GetItemByItemId("pr_refill_keys"));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<BaseInitializer>());
		World.NoErrors();

		// Same device, fresh world: startup should skip the tutorial and open LevelsScene. The
		// coin grant must not repeat, so the balance stays 200 rather than 400.
		World.Fresh(device);
		Assert.True(StartUp.Run());
		Assert.Equal("LevelsScene", Application.loadedLevelName);
		Assert.Equal(200, Coins);
		World.NoErrors();
	}

	/// <summary>
	/// The first row names one column per aspect ratio, the ratio row gives each column's value,
	/// and the later rows hold per-ratio settings. RatioConfig picks the column whose ratio is
	/// nearest the screen's, e.g. 1024x768 gives 1.333 and so the 4:3 column.
	/// </summary>
	static readonly string RatioCsv = "key,4:3,16:9\nratio,1.333,1.778\ninventory_container_stretch,0.5,0.7\ninventory_grid_cell_width,100,140\ninventory_item_scale,1,1.5\ninventory_item_collider_y,1,1\n";

	/// <summary>
	/// Starts an HTTP server on a free loopback port and points the engine's downloads at it.
	/// answer receives the request's query string and returns the body, or null for a 404.
	/// </summary>
	static HttpListener Serve(Func<string, string> answer)
	{
		// Binding to port 0 lets the OS choose a free port, which is read back and released so
		// HttpListener can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// Requests are served one at a time on a background thread so the test thread can keep
		// running frames. IsBackground keeps a blocked GetContext from holding the process open.
		new Thread(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context;
				// GetContext throws once the using block closes the listener, which ends the loop.
				try { context = server.GetContext(); } catch (Exception) { return; }
				string body = answer(context.Request.Url.Query);
				// A null answer becomes a 404 with a placeholder body, which is how the fallback
				// test makes every download fail.
				context.Response.StatusCode = body == null ? 404 : 200;
				byte[] bytes = Encoding.UTF8.GetBytes(body ?? "missing");
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		// The redirect base has no trailing slash. Callers must clear the variable afterwards, as
		// the tests do in finally, or later tests would still aim at this server.
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", "http://127.0.0.1:" + port);
		return server;
	}

	[Fact]
	public void RemoteConfigRatiosAndLocalizationComeFromTheServer()
	{
		World.Fresh();
		// Routes by the tail of the query: gid=0 gets the game config, the other gid gets the
		// ratio table, and anything else gets the localization sheet. The refill list is quoted so
		// its comma stays inside one field.
		using (Serve(q => q.EndsWith("gid=0") ? "TotalManas,7\nRefillTimePerMana,\"[60,60]\"\nplayerMaxSpeed,3.5"
			: q.EndsWith("gid=1209993663") ? RatioCsv : "KEY,English\nFind,Found it\n"))
		{
			try
			{
				// The host's logs become the failure message, so a failed startup shows what the
				// engine printed.
				Assert.True(StartUp.Run(), string.Join("\n", Host.Logs));
				// Localization is not yet in place when StartUp returns, so frames are run (up to
				// 600) until the downloaded sheet answers.
				Host.RunUntil(() => Localization.Get("Find") == "Found it", 600);
			}
			finally { Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", null); }
		}
		// Downloaded values replace the bundled ones (the bundled TotalManas is 5, see the
		// fallback test), and GameEnergy takes the new total as well.
		Assert.Equal(7, GameConfig.instance.Get("TotalManas", 0));
		Assert.Equal(3.5f, GameConfig.instance.Get("playerMaxSpeed", 0f));
		Assert.Equal(7, GameEnergy.instance.TotalManas);
		// 140 comes from the 16:9 column, so the host's default screen is nearer 1.778 than 1.333.
		Assert.Equal(140f, GameConfig.instance.ratioConfig.Get<float>("inventory_grid_cell_width"));
		Assert.Equal("Found it", Localization.Get("Find"));
		World.NoErrors();
	}

	[Fact]
	public void FailedDownloadFallsBackToTheBundledConfig()
	{
		World.Fresh();
		// Every request gets a 404.
		using (Serve(q => null))
		{
			try { Assert.True(StartUp.Run()); }
			finally { Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", null); }
		}
		// With nothing downloaded, the bundled config supplies the values, and Localization.Get
		// returns the key itself for an entry it lacks.
		Assert.Equal(5, GameConfig.instance.Get("TotalManas", 0));
		Assert.Equal("15", GameConfig.instance.Get("puzzleHintPrice", ""));
		Assert.Equal("Level0-1", Application.loadedLevelName);
		Assert.Equal("Find", Localization.Get("Find"));
		World.NoErrors();
	}

	/// <summary>Runs f on a device whose locale writes decimals with a comma, then restores the locale.</summary>
	static T OnACommaLocale<T>(Func<T> f)
	{
		CultureInfo was = CultureInfo.CurrentCulture;
		// de-DE writes 2.5 as "2,5", so parsing the CSV's dot decimals with the current culture
		// would go wrong.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { return f(); }
		finally { CultureInfo.CurrentCulture = was; }
	}

	[Fact]
	public void ConfigParsingAndTypedValues()
	{
		// Quoted fields keep their inner commas and lose their quotes.
		var map = GameConfig.ParceCSV("a,1\nb,\"x,y\"\nc,2.5");
		Assert.Equal("x,y", map["b"]);
		World.Fresh();
		GameConfig config = World.Add<GameConfig>();
		config.map = map;
		Assert.Equal(1, config.Get("a", 0));
		// Typed Get must read "2.5" as 2.5 even when the current culture uses decimal commas.
		Assert.Equal(2.5f, OnACommaLocale(() => config.Get("c", 0f)));
		Assert.Equal("x,y", config.Get("b", ""));
		// A missing key returns the caller's default.
		Assert.Equal(9, config.Get("missing", 9));
		// The default's type picks the conversion. Assert.Throws<Exception> requires exactly
		// System.Exception, not a subclass, for a double default.
		Assert.Throws<Exception>(() => config.Get("a", 1.0));
		// A line with no comma has no value field, so reading it indexes past the split parts.
		Assert.Throws<IndexOutOfRangeException>(() => GameConfig.ParceCSV("nocomma"));
	}

	[Fact]
	public void RatioConfigPicksTheNearestScreenRatio()
	{
		World.Fresh();
		// 1024 / 768 ≈ 1.333, which matches the 4:3 column.
		Host.ScreenWidth = 1024; Host.ScreenHeight = 768;
		RatioConfig ratio = OnACommaLocale(() => new RatioConfig(Encoding.UTF8.GetBytes(RatioCsv)));
		Assert.Equal(1.333f, ratio.ratio);
		Assert.Equal(0.5f, OnACommaLocale(() => ratio.Get<float>("inventory_container_stretch")));
		// A second inventory_item_scale row must be rejected with ArgumentException.
		Assert.Throws<ArgumentException>(() => new RatioConfig(Encoding.UTF8.GetBytes(RatioCsv + "inventory_item_scale,2,2\n")));
	}

	/// <summary>
	/// Scene order matters: LoadScene(int) indexes into this list.
	/// </summary>
	static StartSceneObjects StartScene(string[] scenes)
	{
		World.Fresh();
		Host.SetScenes(scenes);
		Host.OnSceneLoaded = null;
		StartUp.BuildStartScene(scenes);
		return new StartSceneObjects();
	}

	class StartSceneObjects
	{
		/// <summary>
		/// Both fields are looked up when the holder is created, so it has to be built after
		/// BuildStartScene.
		/// </summary>
		public SceneTransitionController Transition = UnityEngine.Object.FindObjectOfType<SceneTransitionController>();
		public Fading Fading = UnityEngine.Object.FindObjectOfType<Fading>();
	}

	[Fact]
	public void SceneChangesFadeOutLoadAndKeepThePersistentObjects()
	{
		string[] scenes = { "StartScene", "LevelsScene", "Level1-1", "Level1-2" };
		StartSceneObjects start = StartScene(scenes);
		GameObject sceneObject = new GameObject("OnlyInThisScene");
		// The load is deferred: one frame later the level name is still the host's empty starting
		// value.
		start.Transition.LoadScene("Level1-1", 2f);
		Host.RunFrames(1);
		Assert.Equal("", Application.loadedLevelName);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Level1-1", 120));
		// Objects from the old scene are destroyed by the load, and Unity's overloaded == reports
		// a destroyed object as null.
		Assert.True(sceneObject == null);
		Host.RunFrames(40);
		// Within 40 frames after the load the loading sprite has faded fully out.
		Assert.Equal(0f, start.Transition.loadingSprite.alpha);

		// Index 3 is Level1-2 in the list above. Index 9 is out of range, so the scene stays and
		// an error naming 9 is logged, as checked at the end.
		start.Transition.LoadScene(3);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Level1-2", 120));
		start.Transition.LoadScene(9);
		Host.RunFrames(1);
		Assert.Equal("Level1-2", Application.loadedLevelName);

		// Fading waits before switching: 20 frames later the old scene is still loaded.
		start.Fading.loadLevel("LevelsScene", 0.5f);
		Host.RunFrames(20);
		Assert.Equal("Level1-2", Application.loadedLevelName);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LevelsScene", 300));
		// GameConfig and Fading survive the scene change.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameConfig>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Fading>());
		Assert.Contains(Host.Logs, l => l.StartsWith("Error:") && l.Contains("9"));
	}

	/// <summary>
	/// A new world on the same device, so only saved data carries over.
	/// </summary>
	static void NewRun(string device)
	{
		World.Fresh(device);
	}

	[Fact]
	public void ProgressSurvivesSaveAndAFreshLoad()
	{
		string device = World.Fresh();
		// A fixed timestamp that must come back unchanged after the reload.
		DateTime rewardTime = new DateTime(2026, 12, 1, 10, 30, 0);
		UserData.instance.LevelCompleted("Level1-1");
		UserData.instance.LevelUnlocked("Level1-2");
		UserData.instance.lastRewardTime = rewardTime;
		UserData.instance.givenRewardCount = 3;
		Assert.True(UserData.instance.safeOpened("Level1-1_safe"));
		// saveLocal writes everything set above, and NewRun reads it back in a fresh world.
		UserData.instance.saveLocal();

		NewRun(device);
		Assert.Equal(LevelState.Completed, UserData.instance.GetLevelState("Level1-1"));
		// The chapter and level form addresses the same levels as the name form. Unsaved levels
		// come back Locked, except (0,1), which starts Unlocked.
		Assert.Equal(LevelState.Unlocked, UserData.instance.GetLevelState(1, 2));
		Assert.Equal(LevelState.Locked, UserData.instance.GetLevelState(1, 3));
		Assert.Equal(LevelState.Unlocked, UserData.instance.GetLevelState(0, 1));
		Assert.Equal(rewardTime, UserData.instance.lastRewardTime);
		Assert.Equal(3, UserData.instance.givenRewardCount);
		Assert.False(UserData.instance.safeOpened("Level1-1_safe"));
		Assert.Equal(1, UserData.instance.TotalCompletedLevels);
		// One completed level out of 35 in the full list.
		Assert.Equal(35, UserData.instance.AllLevels.Count);
	}

	[Fact]
	public void EnergyIsUsedRefilledAndRestored()
	{
		string device = World.Fresh();
		GameEnergy energy = World.Add<GameEnergy>();
		// Three slots, each refilling in 10 seconds.
		GameEnergyDescriptor descriptor = new GameEnergyDescriptor { TotalManas = 3, RefillTimePerMana = new[] { 10, 10, 10 } };
		// Begin takes the current time. The restore below uses 1000 + 10 + 25, i.e. 25 seconds
		// after the last use at about 1010.
		energy.Begin(1000, descriptor);
		energy.UseMana(2);
		Assert.Equal(1, energy.Manas);
		Assert.False(energy.HasMana(2));
		Assert.Equal("00:10", energy.TimeLeftPretty);
		// At 60 frames per second this is just over one 10-second refill, so one slot returns: 1 →
		// 2.
		Host.RunFrames(60 * 10 + 2);
		Assert.Equal(2, energy.Manas);
		// AddMana caps at TotalManas: 2 + 5 gives 3.
		energy.AddMana(5);
		Assert.Equal(3, energy.Manas);
		energy.UseMana(3);
		Assert.Equal(0, energy.Manas);

		World.Fresh(device);
		GameEnergy restored = World.Add<GameEnergy>();
		// 25 seconds at 10 seconds per slot restores 2 full slots from 0, and the total of 3 is
		// restored from the saved prefs.
		restored.BeginFromPrefs(1000 + 10 + 25);
		Assert.Equal(2, restored.Manas);
		Assert.Equal(3, restored.TotalManas);
		World.NoErrors();
	}

	[Fact]
	public void InterstitialWithNoAdLoadedShowsNothing()
	{
		World.Fresh();
		// No ad fills on this host, so each tryToShowInterstitial logs one "no fill" line and
		// shows nothing.
		PlayroomAdController ads = World.Add<PlayroomAdController>();
		ads.tryToShowInterstitial();
		Host.RunFrames(30);
		ads.tryToShowInterstitial();
		Host.RunFrames(30);
		World.NoErrors();
		Assert.Equal(2, Host.Logs.FindAll(l => l.Contains("no fill")).Count);
		// Asking for a Google banner throws NotSupportedException.
		Assert.Throws<NotSupportedException>(() => AdFactory.CreateBannerAd(BannerAdType.Google));
	}

	[Fact]
	public void AchievementsReportThroughPlayGamesButNothingUnlocksWithoutSignIn()
	{
		World.Fresh();
		// On this host the locator hands out the Android implementation.
		Achievements service = ServiceLocator.getAchievementService();
		Assert.IsType<AndroidAchievements>(service);
		service.Initialization();
		bool? signedIn = null, reported = null;
		// Both callbacks must have run by the time the asserts check them, with false: the login
		// failed and the report was refused.
		service.Login(ok => signedIn = ok);
		service.ReportProgress(PlayroomAchievements.FirstPuzzleAchievementID, 100, ok => reported = ok);
		Assert.False(signedIn);
		Assert.False(reported);
		Assert.False(service.isAuthenticated());

		Host.SetScenes("Level1-1");
		Application.LoadLevel("Level1-1");
		PlayroomAchievements achievements = PlayroomAchievements.instance;
		achievements.SafeOpened("safe1");
		achievements.UnlockPuzzleExpertAchievement("redSafe");
		achievements.SubmitRunDistance(4200f);
		// The safe and the puzzle-expert unlock give 2 opened safes. The distance and the puzzle
		// count are still stored although nothing unlocks.
		Assert.Equal(2, UserData.instance.openedSafeCount);
		Assert.Equal(4200f, UserData.instance.totalRunDistance);
		Assert.Equal(1, PlayerPrefs.GetInt("completedPuzzles"));
		World.NoErrors();
	}

	[Fact]
	public void LoadingLabelDotsCycle()
	{
		World.Fresh();
		UILabel label = World.Add<UILabel>("Loading");
		label.text = "Loading...";
		label.gameObject.AddComponent<LoadingLabel>();
		var seen = new System.Collections.Generic.List<string>();
		// 60 × 8 + 5 frames, about eight seconds at 60 fps, recording the text each time it
		// changes.
		for (int i = 0; i < 60 * 8 + 5; i++)
		{
			Host.RunFrames(1);
			if (seen.Count == 0 || seen[seen.Count - 1] != label.text) seen.Add(label.text);
		}
		// Starting from the label's own text, the dots go none, one, two, three and repeat.
		Assert.Equal(new[] { "Loading...", "Loading", "Loading.", "Loading..", "Loading...", "Loading", "Loading.", "Loading..", "Loading..." }, seen);
		World.NoErrors();
	}
}
