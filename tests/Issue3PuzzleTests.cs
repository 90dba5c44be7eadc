/*
 * Checks puzzles that ShowPuzzle opens in the zoom container. It covers opening and closing,
 * keeping progress between openings, enabling follow-ups, UI puzzles through a bridge and nested
 * triggers that share one puzzle. Puzzles opened from the inventory, composites, one-time
 * completion and skipping are covered too. Prefabs are built in inactive objects and registered
 * through Asset, then opened with Scene.Open and driven by taps.
 */
using UnityEngine;
using Xunit;
using static Issue3Helpers;

public class Issue3PuzzleTests
{
	/// <summary>
	/// The container that holds whichever puzzle is open.
	/// </summary>
	static ZoomObjectContainer Zoom { get { return ZoomObjectContainer.instance; } }

	[Fact]
	public void PuzzleOpensKeepsItsProgressAndEnablesFollowUpsWhenSolved()
	{
		Scene.Level();
		Floor();
		ShowPuzzle show = Scene.Shower(Steps(2));
		EnableObject after = Logic<EnableObject>(Io("door", 5, 0));
		// The door's action stays off until the puzzle completes.
		after.enabled = false;
		show.enableAfterComplete = new InteractiveObjectLogic[] { after };
		Host.RunFrames(1);
		InteractivePuzzle opened = Scene.Open<InteractivePuzzle>(show);
		Host.RunFrames(1);
		Assert.Same(opened.gameObject, Zoom.zoomedObject);
		Assert.Same(Zoom.transform, opened.transform.parent);
		Assert.False(Scene.Player.canMove);
		Scene.Tap(opened.interactives[0]);
		// Closing destroys the opened copy, but the first step is remembered: in the reopened copy
		// that part is already gone.
		Scene.Close();
		Assert.True(opened == null);
		InteractivePuzzle again = Scene.Open<InteractivePuzzle>(show);
		Host.RunFrames(1);
		Assert.True(again.interactives[0] == null);
		Assert.False(after.enabled);
		Scene.Tap(again.interactives[1]);
		Assert.True(after.enabled);
		// Solving the last step enables the follow-up and destroys the ShowPuzzle itself.
		Assert.True(show == null);
		Scene.Close();
		// Once the puzzle is closed, the player can walk again.
		TapWorld(new Vector3(3, 0, 0));
		Host.RunFrames(10);
		Assert.True(Scene.Player.transform.position.x > 0.5f);
		ShowPuzzle first = Scene.Shower(Steps(1, "first")), second = Scene.Shower(Steps(1, "second"));
		Scene.Open<InteractivePuzzle>(first);
		// Opening a second puzzle while one is open must not log an error.
		Scene.Open<InteractivePuzzle>(second);
		Zoom.DestroyContainedObject();
		World.NoErrors();
	}

	/// <summary>
	/// Each filter starts at "Any".
	/// </summary>
	static UIPopupList Filter(ComputerPuzzle pc, string name)
	{
		UIPopupList list = World.Add<UIPopupList>(name, pc.transform);
		list.value = "Any";
		return list;
	}

	[Fact]
	public void UiPuzzleIsZoomedThroughItsBridgeAndKeepsItsState()
	{
		Scene.Level();
		ComputerPuzzle pc = Hidden<ComputerPuzzle>("computer");
		pc.grid = World.Add<UIGrid>("grid", pc.transform);
		pc.bloodTypePopup = Filter(pc, "blood");
		pc.temperaturePopup = Filter(pc, "temp");
		pc.diseasePopup = Filter(pc, "disease");
		UILabel row = Hidden<UILabel>("row");
		foreach (string label in new[] { "OrderNumber", "Name", "MedicalID" }) World.Add<UILabel>(label, row.transform);
		pc.patientPrefab = Asset(row).gameObject;
		ShowPuzzle show = Scene.Shower(Asset(pc));
		ComputerPuzzle opened = Scene.Open<ComputerPuzzle>(show);
		Host.RunFrames(1);
		UIPuzzleBridge bridge = Zoom.zoomedObject.GetComponent<UIPuzzleBridge>();
		Assert.Same(opened, bridge.puzzle);
		// Unfiltered, the grid has 21 rows. Filtering blood type O leaves 4, and that filter
		// survives closing and reopening.
		Assert.Equal(21, opened.grid.transform.childCount);
		opened.bloodTypePopup.value = "O";
		// Tapping the bridge closes the UI puzzle and the bridge with it.
		Scene.Tap(bridge);
		Host.RunFrames(1);
		Assert.True(opened == null && bridge == null);
		opened = Scene.Open<ComputerPuzzle>(show);
		Host.RunFrames(1);
		Assert.Equal("O", opened.bloodTypePopup.value);
		Assert.Equal(4, opened.grid.transform.childCount);
		World.NoErrors();
	}

	static ShowNestedPuzzle Nested(InteractiveObject on, ShowPuzzle show)
	{
		// Added while inactive so its setup sees showPuzzle when the object is activated.
		on.gameObject.SetActive(false);
		ShowNestedPuzzle nested = on.gameObject.AddComponent<ShowNestedPuzzle>();
		nested.showPuzzle = show;
		on.gameObject.SetActive(true);
		return nested;
	}

	[Fact]
	public void NestedTriggersShareOnePuzzleAndEachEnablesItsOwnFollowUps()
	{
		Scene.Level();
		InteractivePuzzle prefab = Steps(2);
		ShowPuzzle[] shows = new ShowPuzzle[2];
		EnableObject[] follow = new EnableObject[2];
		for (int i = 0; i < 2; i++)
		{
			shows[i] = Scene.Shower(prefab);
			follow[i] = Logic<EnableObject>(Io("follow" + i));
			follow[i].enabled = false;
			shows[i].enableAfterComplete = new InteractiveObjectLogic[] { follow[i] };
		}
		ShowNestedPuzzle owner = Nested(Io("window", 0, 0, true), shows[0]);
		ShowNestedPuzzle other = Nested(Io("shutter", 0, 0, true), shows[1]);
		owner.OneTime = other.OneTime = false;
		Host.RunFrames(1);
		// Both triggers end up with the first ShowPuzzle, and the second is destroyed.
		Assert.Same(shows[0], other.showPuzzle);
		Assert.True(shows[1] == null);
		other.Apply("Player");
		Host.RunFrames(1);
		Scene.Tap(shows[0].puzzle.GetComponent<InteractivePuzzle>().interactives[0]);
		Scene.Close();
		// Progress made through the other trigger carries over, so one more tap completes the
		// puzzle, and only the owner's follow-up is enabled.
		owner.Apply("Player");
		Host.RunFrames(1);
		Scene.Tap(shows[0].puzzle.GetComponent<InteractivePuzzle>().interactives[1]);
		Assert.True(follow[0].enabled);
		Assert.False(follow[1].enabled);
		// Both triggers are gone once the puzzle is complete.
		Assert.True(owner == null && other == null);
		World.NoErrors();
	}

	[Fact]
	public void InventoryItemOpensItsPuzzleAndClosesItOnTheNextClick()
	{
		Scene.Level();
		ShowInventoryPuzzle map = Hidden<ShowInventoryPuzzle>("map");
		map.gameObject.AddComponent<BoxCollider>();
		map.puzzlename = "map";
		ShowPuzzle show = World.Add<ShowPuzzle>("show", map.transform);
		show.puzzlePrefab = Steps(1);
		show.OneTime = false;
		Asset(map, "Inventory/map");
		GameObject icon = Item("map");
		// Adding the item to the bag creates its ShowPuzzle object in the scene.
		Assert.NotNull(GameObject.Find("showpuzzle,id=0 map"));
		icon.SendMessage("OnClick");
		Host.RunFrames(1);
		GameObject opened = Zoom.zoomedObject;
		Assert.NotNull(opened.GetComponent<InteractivePuzzle>());
		// The second click closes the puzzle, and the item stays in the bag.
		icon.SendMessage("OnClick");
		Host.RunFrames(1);
		Assert.True(opened == null);
		Assert.Null(Zoom.zoomedObject);
		Assert.NotNull(Singleton<Inventory>.instance.getItemById("map"));
		World.NoErrors();
	}

	[Fact]
	public void CompositeCompletesWhenEveryPartIsSolvedAcrossOpenings()
	{
		Scene.Level();
		CompositePuzzle whole = Hidden<CompositePuzzle>("whole");
		whole.puzzles = new PuzzleBase[2];
		for (int i = 0; i < 2; i++)
		{
			InteractivePuzzle part = World.Add<InteractivePuzzle>("part" + i, whole.transform);
			InteractiveObject io = Io("io" + i, i * 2, 0, true);
			io.transform.parent = part.transform;
			part.interactives = new InteractiveObjectLogic[] { Logic<ApplyTrigger>(io) };
			whole.puzzles[i] = part;
		}
		ShowPuzzle show = Scene.Shower(Asset(whole));
		int completed = 0;
		show.PuzzleComplete += () => completed++;
		CompositePuzzle opened = Scene.Open<CompositePuzzle>(show);
		Host.RunFrames(1);
		Scene.Tap(((InteractivePuzzle)opened.puzzles[0]).interactives[0]);
		Scene.Close();
		opened = Scene.Open<CompositePuzzle>(show);
		Host.RunFrames(1);
		// Solving one part in the first opening does not complete the whole.
		Assert.Equal(0, completed);
		Scene.Tap(((InteractivePuzzle)opened.puzzles[1]).interactives[0]);
		Assert.Equal(1, completed);
		World.NoErrors();
	}

	static MusicBox Box()
	{
		MusicBox box = Hidden<MusicBox>("musicbox");
		box.objectId = "musicbox";
		box.key = World.Add<Transform>("key", box.transform);
		box.fromDrag = World.Add<Transform>("from", box.transform);
		box.toDrag = World.Add<Transform>("to", box.transform);
		// Moving the key onto toDrag, 2 units right, solves the box.
		box.toDrag.localPosition = new Vector3(2, 0, 0);
		box.applyWhenOpened = World.Add<ApplyTrigger>("lid", box.transform);
		box.applyWhenOpened.interactWith = "musicbox";
		return Asset(box);
	}

	[Fact]
	public void SolvedPuzzleCompletesOnceAndNeverAgainWhenReopened()
	{
		Scene.Level();
		MusicBox prefab = Box();
		GameObject song = new GameObject("song");
		song.SetActive(false);
		EnableObject play = Logic<EnableObject>(Io("radio"), "musicbox");
		play.target = song;
		play.OneTime = false;
		prefab.applyOnComplete = new InteractiveObjectLogic[] { play };
		ShowPuzzle show = Scene.Shower(prefab);
		show.destroyOnComplete = false;
		int completed = 0, solved = 0;
		show.PuzzleComplete += () => completed++;
		// Any id other than musicbox adds 100, so a wrong id shows up in the count.
		System.Action<string> onSolved = id => solved += id == "musicbox" ? 1 : 100;
		// The event is static, so the handler is removed in finally.
		GameEvents.onPuzzleSolved += onSolved;
		try
		{
			MusicBox opened = Scene.Open<MusicBox>(show);
			Host.RunFrames(1);
			opened.key.position = opened.toDrag.position;
			Host.RunFrames(10);
			Assert.True(song.activeSelf);
			song.SetActive(false);
			Scene.Close();
			// Reopening the solved puzzle must not repeat completion, the solved event or the
			// follow-up, and completedPuzzles stays 1.
			Scene.Open<MusicBox>(show);
			Host.RunFrames(10);
			Assert.Equal(1, completed);
			Assert.Equal(1, solved);
			Assert.False(song.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("completedPuzzles"));
			World.NoErrors();
		}
		finally { GameEvents.onPuzzleSolved -= onSolved; }
	}

	[Fact]
	public void SkippedPuzzleCompletesAndClosesKeepingItsState()
	{
		Scene.Level();
		InteractivePuzzle prefab = Steps(2);
		// The prefab's destroyOnComplete is true and the shower's is false. Skipping closes the
		// zoom, and isComplete is still set at the next opening.
		prefab.destroyOnComplete = true;
		ShowPuzzle show = Scene.Shower(prefab);
		show.destroyOnComplete = false;
		int completed = 0;
		show.PuzzleComplete += () => completed++;
		InteractivePuzzle opened = Scene.Open<InteractivePuzzle>(show);
		Host.RunFrames(1);
		opened.skip();
		Host.RunFrames(1);
		Assert.Equal(1, completed);
		Assert.Null(Zoom.zoomedObject);
		Assert.True(opened == null);
		Assert.True(Scene.Open<InteractivePuzzle>(show).getState("isComplete"));
		World.NoErrors();
	}
}
